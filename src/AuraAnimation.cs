/*
 * Moves and fades an aura sprite in step with the body animation. Each Update reads the current
 * animation name from the BulbBoy's animation manager, takes the frame of the matching
 * FramesAnimation on Body, and turns it into a local offset. That offset comes from linear ramps
 * between set frames or from per-frame pixel tables scaled by PixelToVector3. Offset and color are
 * reset first, so any animation not listed leaves the aura at its origin with its original color.
 */
using UnityEngine;
using System.Collections.Generic;

public class AuraAnimation : MonoBehaviour {
	/// <summary>
	/// Rebuilt each Update; PixelToVector3 sets only x and y, so z stays 0.
	/// </summary>
	private Vector3 temp = Vector3.zero;
	
	/// <summary>
	/// Pixel offsets per whole frame; Update negates the x column before scaling.
	/// </summary>
	private float[,] takenothingfly = new float[,]{{0,-10},{0,-21},
		{9.1f,-22.2f},{24.2f,-24.7f},{41.3f,-24.8f},{58.3f,-23.9f},{72.9f,-20.7f},
		{84,-17.5f},{84,-17.5f},{89.3f,-16.9f},{89.3f,-16.9f},
		{89.3f,-16.9f},{90.3f,-15.8f},{90.4f,-15.9f},
		{91,-15.8f}};
	
	private float[,] takeelectro = new float[,] {{31.5f,-63.5f},
		{61.3f,-92.5f},
		{25.5f,-68.3f},{-31.5f,-23.8f},
		{-62.5f,-1.8f},
		{-52.8f,-9.8f},
		{-41.5f,-13.8f}};
	
	private float[,] electro = new float[,]{
		{-84f,2.1999998f},{-83.5f, 5},{-85, 8.7f},
		{-84, 5}
	};
	
	private float[,] electroreturn = new float[,] {
		{-45.5f,-91},{52,-24.8f},{41,-20.5f},{26.3f,-9.5f},
		{12.5f,4.3f},{12.3f,-6.8f},{11.8f,-17.8f},
		{11.8f,-17.8f},{11.8f,-17.8f},{11.8f,-17.8f},
		{11.8f,-17.8f},{11.8f,-17.8f},{11.8f,-17.8f},
		{11.8f,-17.8f},{11.8f,-17.8f},{11.8f,-17.8f},
		{11.8f,-17.8f},{11.8f,-17.8f},{11.8f,-17.8f},
		{11.8f,-17.8f},{11.8f,-17.8f},{11.8f,-17.8f},
		{11.8f,-17.8f},{11.8f,-17.8f},{11.8f,-7},
		{12,4.3f},{12,-15},{12.3f,-35}
		};
	
	private BulbBoy bb;
	
	Vector3 position0;
	
	FramesAnimation faWalking;
	FramesAnimation faTakeNothingFly;
	FramesAnimation faTakeElectro;
	FramesAnimation faElectro;
	FramesAnimation faElectroReturn;
	FramesAnimation faZagladnijDoSzafy;
	FramesAnimation faOpenDrawer;
	FramesAnimation faOpenDoor;
	FramesAnimation faUseFly;
	FramesAnimation faFear;
	FramesAnimation faLookUnderBed;
	FramesAnimation faTakeKrolik;
	FramesAnimation faSleepStart;
	FramesAnimation faSleep;
	
	SpriteRenderer sp;
	Color orginalColor;
	Color color;
	
	void Start () {
		position0 = transform.localPosition;
		
		bb = GameObject.Find("BulbBoy").GetComponent<BulbBoy>();
		
		// Each name must exist on Body, since GetByName returns null for a missing one.
		GameObject body = GameObject.Find("Body");
		faWalking = FramesAnimation.GetByName(body, "Walking");
		faTakeNothingFly = FramesAnimation.GetByName(body, "TakeNothingFly");
		faTakeElectro = FramesAnimation.GetByName(body, "TakeElectro");
		faElectro = FramesAnimation.GetByName(body, "Electro");
		faElectroReturn = FramesAnimation.GetByName(body, "ElectroReturn");
		faZagladnijDoSzafy = FramesAnimation.GetByName(body, "ZagladnijDoSzafy");
		faOpenDrawer = FramesAnimation.GetByName(body, "OpenDrawer");
		faOpenDoor = FramesAnimation.GetByName(body, "OpenDoorHesitate");
		faUseFly = FramesAnimation.GetByName(body, "UseFly");
		faFear = FramesAnimation.GetByName(body, "FearSpider");
		faLookUnderBed = FramesAnimation.GetByName(body, "LookUnderBed");
		faTakeKrolik = FramesAnimation.GetByName(body, "TakeKrolik");
		faSleep = FramesAnimation.GetByName(body, "IdleSleep");
		faSleepStart = FramesAnimation.GetByName(body, "IdleSleepStart");
		
		sp = GetComponent<SpriteRenderer>();
		orginalColor = sp.color;
		color = orginalColor;
	}
	
	private static Dictionary<string,int> av;
	
	void PixelToVector3(float ox, float oy){
		temp.x = ox/100f;
		temp.y = oy/100f;
	}

	void Update () {
		temp = Vector3.zero;
		color = orginalColor;
		
		float frame ;
		
		switch(bb.aManager.GetActualAnimation()){
		case "idle":
			break;
		case "walk":
			// Even whole frames sit 0.02 lower, odd frames stay at rest.
			if((int)(faWalking.GetFrame()) % 2 == 0){
				PixelToVector3(0,-2);
			}
			break;
		case "fear1": case "fear2": case "fear3": case "fear4": case "fear5":
			frame = faFear.GetFrame();
			// y ramps toward -0.58 after frame 1 and holds it from frame 6, e.g. frame 3 gives
			// -0.29.
			if(frame >= 6){
				temp.y = -0.58f;
			} else if(frame > 1){
				temp.y = -0.58f * (frame / 6);
			}
			break;
			
		case "idlesleepstart":
		case "idlesleepstart2":
			frame = faSleepStart.GetFrame();
			// Uncapped growth of 1/16 per frame from frame 5, e.g. frame 13 gives (0.15, -0.055)
			// and frame 21 the full (0.3, -0.11).
			if(frame >= 5){
				temp.x = 0.3f * ((frame-5) / 16);
				temp.y = -0.11f * ((frame-5) / 16);
			}
			break;
			
		case "idlesleep1":
		case "idlesleep2":
			frame = faSleep.GetFrame();
			// Undoes that offset: frame 0 gives the full offset, frame 17 half, frame 34 zero.
			temp.x = 0.3f * (1 - (frame / 34));
			temp.y = -0.11f * (1 - (frame / 34));
			break;
			
		case "fearfirst":
			temp.x = -0.8598f;
			temp.y = -0.565f;
			break;
		case "usefly":
			frame = faUseFly.GetFrame();
			if(frame >= 22){
				temp.x = 0.3f;
				temp.y = -0.18f;
			} else if(frame > 18){
				// Ramps linearly between frames 18 and 22, then holds the full offset.
				temp.x = 0.3f * ((frame - 18) / 4);
				temp.y = -0.18f * ((frame - 18) / 4);
			}
			break;
			
		case "opendoorblink1":
		case "opendoorblink2":
			temp.x = 0.5f;
			break;
		case "opendoor2return":
		case "opendoor2":
		case "opendoor1":
			frame = faOpenDoor.GetFrame();
			// Ramps from frame 8, e.g. frame 10 gives 0.25.
			if(frame >= 12){
				temp.x = 0.5f;
			} else if(frame > 8){
				temp.x = 0.5f * ((frame - 8) / 4);
			}
			break;
		case "takekrolik1":
		case "takekrolik2":
			frame = faTakeKrolik.GetFrame();
			// Out over frames 3 to 10, back over 10 to 12, e.g. frame 11 gives (0.1, -0.25); other
			// frames stay at rest.
			if(frame > 3 && frame < 10){
				temp.x = 0.2f * ((frame - 3) / 7);
				temp.y = -0.5f * ((frame - 3) / 7);
			} else if(frame >= 10 && frame < 12){
				temp.x = 0.2f * (1 - (frame - 10) / 2);
				temp.y = -0.5f * (1 - (frame - 10) / 2);
			}
			break;
		case "opendrawer":
		case "opendrawerreturn":
			frame = faOpenDrawer.GetFrame();
			// Frames 6 to 12 ramp x to 0.5, e.g. frame 9 gives 0.25.
			if(frame>=12){
				temp.x = 0.5f;
			} else if(frame > 6){
				temp.x = 0.5f * ((frame-6) / 6);
			}
			break;
		
		case "lookunderbed":
		case "lookunderbedreturn":
			frame = faLookUnderBed.GetFrame();
			// y falls 0.05 per frame after frame 21, e.g. frame 25 gives -0.2.
			if(frame > 21){
				temp.y = -0.4f * ((frame - 21) / 8);
			}
			break;
		
		case "zagladnijdoszafy2":
		case "zagladnijdoszafy":
			frame = faZagladnijDoSzafy.GetFrame();
			float alpha = 0;
			// alpha rises from 0 to 1 over frames 18 to 23 and drives both a leftward slide of up
			// to 1.8 and the fade, e.g. frame 20.5 slides 0.9 at half the original alpha.
			if(frame > 18){
				alpha = (frame - 18) / 5;
			}
			temp.x = -1.8f*(alpha);
			color.a = (1-alpha)*orginalColor.a;
			break;
			
		case "takenothingfly":
		case "takenothingfly4":
			frame = faTakeNothingFly.GetFrame();
			// e.g. frame 3.7 reads row 3, giving (-0.242, -0.247).
			PixelToVector3(-takenothingfly[(int)frame,0], takenothingfly[(int)frame,1]);
			break;
		case "takeelectro":
			frame = faTakeElectro.GetFrame();
			// Frames below 4.5 read row 0 and frames from 9.5 read row 6, e.g. frame 5.2 reads row
			// 1.
			int i = (int)(frame - 3.5);
			if(i < 0)i=0;
			if(i>6)i=6;
			PixelToVector3(-takeelectro[i,0], takeelectro[i,1]);
			break;
			
		case "electro":
			frame = faElectro.GetFrame();
			i = (int)(frame);
			PixelToVector3(-electro[i,0],electro[i,1]);
			break;
		case "electroreturn":
			frame = faElectroReturn.GetFrame();
			i = (int)(frame);
			// The 28-row table ends at index 27, so later frames hold its last row.
			if(i<0){i=0;}
			if(i>=27){i=27;}
			PixelToVector3(-electroreturn[i,0],electroreturn[i,1]);
			break;
		}
		
		sp.color = color;
		transform.localPosition = temp;
	}
}
