/*
 * Runs a small state machine of named animation states, where each registered transient holds the
 * commands to run when moving from one state name to another. A transient is built by
 * BeginTransient, any number of AddCommand calls, then EndTransient, which also sorts its commands
 * into per-kind lists. StartAnimation finds the transient that leaves the current state for the
 * requested one, makes it current and runs its commands through DoCommand in order. Update must be
 * called every frame: it counts down the timer, restarts wrapped animations, follows up once
 * animations end, and starts sounds when their frame is reached.
 */
using UnityEngine;
using System.Collections.Generic;

public class AManager
{
	/// <summary>
	/// Holds one command: c picks the action, and each constructor fills just the fields it takes,
	/// leaving the rest at the defaults below.
	/// </summary>
	public class ACommand
	{
		public string c = "";

		public GameObject o = null;
		public FramesAnimation f = null;
		public bool fWrap = false;
		public int fInnerLoopCount = 0;

		public Sprite sprite = null;

		public Animation a = null;
		public string aName = null;
		public bool aWrap = false;

		public AlphaAnimation alpha = null;
		public float aTime = 0;
		public float aDelay = 0;
		
		public string fAfter = "";
		public string aAfter = "";
		public string tAfter = "";
		
		public AudioSource sound = null;
		public float sFrame = 0;

		/// <summary>
		/// Duration in seconds for afterT, which DoCommand copies into the manager's countdown.
		/// </summary>
		public float t = -1;

		public int direction = 1; //Forward
		
		/// <summary>
		/// -1 marks no frame range, so startF plays the whole FramesAnimation in the chosen
		/// direction instead of fStart to fEnd.
		/// </summary>
		public int fStart = -1;
		public int fEnd = -1;
		
		public float speed = 1;
		

		public ACommand(string com, AudioSource s, FramesAnimation fa=null, float frame=0)
		{
			c = com;
			sound = s;
			f = fa;
			sFrame = frame;
		}

		public ACommand(string com, AlphaAnimation aa, float time, float d = 0)
		{
			c = com;
			alpha = aa;
			aTime = time;
			aDelay = d;

		}

		public ACommand(string com, GameObject go)
		{
			c = com;
			o = go;
		}

		public ACommand(string com)
		{
			c = com;
		}

		public ACommand(string com, float time, string n)
		{
			c = com;
			t = time;
			tAfter = n;
		}

		/// <summary>
		/// Only afterA and afterF store the target name; any other command string leaves both
		/// follow-up names empty.
		/// </summary>
		public ACommand(string com, string n)
		{
			c = com;

			if(c == "afterA")
			{
				aAfter = n;
			}
			else if(c == "afterF")
			{
				fAfter = n;
			}
		}

		public ACommand(string com, FramesAnimation fa, Sprite s)
		{
			c = com;
			f = fa;
			sprite = s;
		}

		public ACommand(string com, FramesAnimation fa, bool w=false)
		{
			fWrap = w;
			c = com;
			f = fa;


		}

		public ACommand(string com, FramesAnimation fa, int dir, bool w=false, float s = 1)
		{
			fWrap = w;
			direction = dir;
			c = com;
			f = fa;
			speed = s;
		}

		public ACommand(string com, FramesAnimation fa, int start, int end, int count, int dir = 1, bool w=false)
		{
			fStart = start;
			fEnd = end;
			fInnerLoopCount = count;

			fWrap = w;

			direction = dir;
			c = com;
			f = fa;
		}

		public ACommand(string com, Animation anim, string n, bool w)
		{
			c = com;
			a = anim;
			aName = n;
		
			aWrap = w;
		}
	}

	private class ATransient
	{
		public string from = "";
		public string to = "";
		
		/// <summary>
		/// All commands in the order added; StartAnimation runs these, while the lists below only
		/// feed Update's checks.
		/// </summary>
		public List<ACommand> commands = new List<ACommand>();
		
		public List<ACommand> aCommands = new List<ACommand>();
		public List<ACommand> fCommands = new List<ACommand>();
		public List<ACommand> sCommands = new List<ACommand>();
		/// <summary>
		/// Parallel to sCommands: sPlayed[i] records whether sCommands[i] has been started since
		/// the transient was entered.
		/// </summary>
		public List<bool> sPlayed = new List<bool>();		
		
		/// <summary>
		/// If several after-commands of one kind are added, EndTransient keeps the last.
		/// </summary>
		public ACommand aAfterCommand = null;
		public ACommand fAfterCommand = null;
		public ACommand tAfterCommand = null;
	}
	
	List<ATransient> aTransients = new List<ATransient>();

	List<ACommand> tmpCommands;
	
	/// <summary>
	/// Starts as an empty transient, so the first StartAnimation matches only transients whose from
	/// is the empty string.
	/// </summary>
	ATransient actualTransient = new ATransient();
	
	/// <summary>
	/// Seconds left on the afterT countdown; zero or below means no countdown is running.
	/// </summary>
	float time = -1;

	/// <summary>
	/// Remaining repeats of the current frame range before fAfter is followed; shared across
	/// transients.
	/// </summary>
	int count;
	
	/// <summary>
	/// Must precede AddCommand, which writes into the list created here.
	/// </summary>
	public void BeginTransient()
	{
		tmpCommands = new List<ACommand>();
	}

	public void AddCommand(ACommand c)
	{
		tmpCommands.Add(c);
	}

	public void EndTransient(string f,string t)
	{
		ATransient transient = new ATransient();
		transient.from = f;
		transient.to = t;
		// The list object itself is kept, which stays separate per transient only because
		// BeginTransient creates a new list each time.
		transient.commands = tmpCommands;

		foreach(ACommand com in tmpCommands)
		{
			switch(com.c)
			{
			case "startF":
			{
				transient.fCommands.Add(com);
			}
				break;
			case "startA":
			{
				transient.aCommands.Add(com);
			}
				break;
			case "stopS":
			case "startS":
			{
				transient.sCommands.Add(com);
				transient.sPlayed.Add(false);
			}
				break;
			case "afterF":
				transient.fAfterCommand = com;
				break;
			case "afterA":
				transient.aAfterCommand = com;
				break;
			case "afterT":
				transient.tAfterCommand = com;
				break;
			}
		}
		
		aTransients.Add(transient);
	}
	
	void DoCommand(ACommand ac)
	{
		switch(ac.c)
		{
		case "showcursor":
			Globals.GetInputManager().ShowCursor();
			break;
		case "hidecursor":
			Globals.GetInputManager().HideCursor();
			break;

		case "afterA": break;
		case "afterF": break;
		// Arms the countdown that Update follows into tAfterCommand's target state.
		case "afterT":
			time = ac.t;
			break;
		
		case "hide":
			ac.o.renderer.enabled = false;
			break;
			
		case "show":
			ac.o.renderer.enabled = true;
			break;
			
		
		case "hidecollider":
			ac.o.GetComponent<PolygonCollider2D>().enabled = false;
			break;
		
		case "showcollider":
			ac.o.GetComponent<PolygonCollider2D>().enabled = true;
			break;
			
		case "alphaIn":
			ac.alpha.StartFadeIn(ac.aTime,ac.aDelay);
			break;
		case "alphaOut":
			ac.alpha.StartFadeOut(ac.aTime,ac.aDelay);
			break;
			
		case "startA":
			ac.a.Stop(ac.aName);
			ac.a.Play(ac.aName);
			
			break;
			
		case "stopA":
			ac.a.Stop(ac.aName);
			break;
			
		// Plays nothing itself; it clears the played flags of the just-entered transient so Update
		// can start each startS sound once its frame condition holds.
		case "startS":
		{
			for(int i = 0; i < actualTransient.sPlayed.Count; i++)
			{
				actualTransient.sPlayed[i] = false;
			}			
			
			
			break;
		}
		case "stopS":
		{
			ac.sound.Stop();
		}
			break;
			
		case "startF":
		{
			if(ac.sprite != null)
			{
				ac.f.SetFrameSprite(ac.sprite);
			}
			else
			{
				ac.f.SetSpeedMultiplier(ac.speed);
				if(ac.fStart == -1)
				{
					ac.f.StartAnimating((ac.direction == 1) ? FramesAnimation.Direction.Forward : FramesAnimation.Direction.Reverse,true);
				}
				else
				{
					// The loop count is loaded only on entry from another state, so the
					// self-transitions Update uses to repeat the range keep counting down instead
					// of reloading it.
					if(actualTransient.from != actualTransient.to)
					{
						count = ac.fInnerLoopCount;
					}
					ac.f.StartAnimating(ac.fStart,ac.fEnd);
				}
			}
		}
		break;


		case "stopF":
		{
			ac.f.FinishAnimating();
		}
			break;
			
		default:
			Debug.Log("DoCommand() Error:  Not recognized command '" + ac.c + "'");
			break;
		}
	}

	public string GetActualAnimation()
	{
		return actualTransient.to;
	}

	public void StartAnimation(string name)
	{
		// Cleared even if no transient matches, so the previous state's timer cannot fire into a
		// state without afterT.
		time = -1;
		
		foreach(ATransient t in aTransients)
		{
			// Only the first registered transient from the current state to name is used; if none
			// exists the state stays and nothing runs.
			if(t.from == actualTransient.to && t.to == name)
			{
				actualTransient = t;
				
				foreach(ACommand c in t.commands)
				{
					DoCommand(c);
				}
				
				return;
			}
		}
	}

	public void Update()
	{
		if(time > 0)
		{
			time -= Time.deltaTime;
			if(time <= 0)
			{
				// After this switch the rest of Update works on the new current transient in the
				// same frame.
				StartAnimation(actualTransient.tAfterCommand.tAfter);
			}
		}

		if(actualTransient.aCommands.Count > 0)
		{
			bool ended = true;
			// A stopped aWrap entry is replayed here but, having been found stopped, does not
			// clear ended in this frame.
			foreach(ACommand c in actualTransient.aCommands)
			{
				if(c.a.IsPlaying(c.aName))
				{
					ended = false;
				}
				else if(c.aWrap)
				{
					c.a.Play(c.aName);
				}
			}
			
			 // When no named Animation is still playing, the chain moves on to aAfter.
			 if(ended && actualTransient.aAfterCommand != null && actualTransient.aAfterCommand.aAfter != "")
			{
				StartAnimation(actualTransient.aAfterCommand.aAfter);
			}
		}
		
		if(actualTransient.fCommands.Count > 0)
		{
			bool finished = true;
			foreach(ACommand c in actualTransient.fCommands)
			{
				// Finished wrapped entries restart over their range or whole run; unfinished
				// entries hold back the follow-up only when their FramesAnimation sets
				// waitToFinishBeforeNewAnimation.
				if(c.f.IsAnimatingFinished())
				{
					if(c.fWrap)
					{
						if(c.fStart == -1)
							c.f.StartAnimating((c.direction == 1) ? FramesAnimation.Direction.Forward : FramesAnimation.Direction.Reverse,true);
						else
							c.f.StartAnimating(c.fStart,c.fEnd);
					}
				}
				else
				{
					if(c.f.waitToFinishBeforeNewAnimation)
						finished = false;
				}
			}
			
			if(finished && actualTransient.fAfterCommand != null && actualTransient.fAfterCommand.fAfter != "")
			{
				// Example: entering B from A with fInnerLoopCount 2 sets count to 2; each finish
				// re-enters B through a B-to-B transient while count drops to 1 then 0, so the
				// range plays three times before fAfter. Without a B-to-B transient the repeat
				// call changes nothing.
				if(count <= 0)
				{
					StartAnimation(actualTransient.fAfterCommand.fAfter);
				}
				else
				{
					count--;
					StartAnimation(actualTransient.to);
				}
				
			}
		}
		
		for(int i = 0; i < actualTransient.sCommands.Count; i++)
		{
			if(actualTransient.sPlayed[i] == false && actualTransient.sCommands[i].c == "startS")
			{
				if(actualTransient.sCommands[i].sound.isPlaying == false)
				{
					// A sound without a FramesAnimation plays as soon as it is idle; one tied to a
					// FramesAnimation waits until that animation runs at frame sFrame or later.
					// Setting sPlayed limits each to one play per entry.
					if(actualTransient.sCommands[i].f == null  || (actualTransient.sCommands[i].f && actualTransient.sCommands[i].f.IsAnimating() && actualTransient.sCommands[i].f.GetFrame() >= actualTransient.sCommands[i].sFrame))
					{
						actualTransient.sCommands[i].sound.Play();
						actualTransient.sPlayed[i] = true;
					}
				}
			}
		}
	}
}
