/*
 * Unity scripts for scene objects that react to the ball (the collider tagged ballTag), to named
 * colliders, or to time. These are a cycling texture animation, checkpoints, door switches and a
 * laser that closes a door again, fan forces, counters that act after four entries, an alpha
 * pulse, and a logo splash that loads the next scene. Shared state lives in statics: assets loaded
 * once per type, ballScript.spawnPoint set by checkpoints and door triggers, and counters reset in
 * Start. doorSwitch opens a door and shows the laser, and laserDoorClose then closes door1 and
 * lets doorSwitch1 play its sound again.
 */
using System;
using UnityEngine;

[Serializable]
public class bizliAnim : MonoBehaviour
{
	private int i;

	[NonSerialized]
	public static Texture[] bizliTex;

	private float changeInterval;

	public bizliAnim()
	{
		changeInterval = 0.06f;
	}
	public virtual void Update()
	{
		// While the game is paused the current texture stays, because the frame is not recomputed.
		if (Time.timeScale == 0)
		{
			return;
		}
		// The frame follows global time rather than a per-object counter, so all instances stay in
		// step; for example, Time.time 1.2 gives 20, and 20 mod 18 gives frame 2.
		int frame = (int)(Time.time / changeInterval);
		frame %= bizliTex.Length;
		renderer.material.mainTexture = bizliTex[frame];
	}
	public virtual void Main()
	{
		// The array is static, so only the first instance to run Main loads the textures (bizli1
		// to bizli18), and Update reads them through bizliTex.
		if (bizliTex == null)
		{
			bizliTex = new Texture[18];
			i = 0;
			while (i < bizliTex.Length)
			{
				bizliTex[i] = (Texture)Resources.Load("bizli/bizli" + (i + 1));
				i++;
			}
		}
	}
}
[Serializable]
public class checkpoint : MonoBehaviour
{
	public virtual void OnTriggerEnter(Collider collision)
	{
		if (collision.collider.tag == "ballTag")
		{
			ballScript.spawnPoint = collision.collider.transform.position;
		}
	}
}
[Serializable]
public class doorSwitch : MonoBehaviour
{
	private GameObject doorToOpen;

	public GameObject laserObject;

	public bool canReEnter;

	public bool soundPlayed;

	public GameObject buttonObject;

	public bool shouldPlaySound;

	public GameObject objToDisable;

	[NonSerialized]
	public static AudioClip doorOpenSound;

	private GameObject ballObj;

	public doorSwitch()
	{
		shouldPlaySound = true;
	}
	public virtual void Start()
	{
		if (doorOpenSound == null)
		{
			doorOpenSound = (AudioClip)Resources.Load("sounds/doorOpen");
		}
		soundPlayed = false;
		// The part of the name after its first ten characters picks the door; for example,
		// "doorSwitch3" finds "door3".
		doorToOpen = GameObject.Find("door" + gameObject.name.Substring(10, gameObject.name.Length - 10));
		ballObj = GameObject.Find("ball");
	}
	public virtual void OnTriggerEnter(Collider collision)
	{
		if (collision.collider.tag == "ballTag")
		{
			if (shouldPlaySound && !soundPlayed)
			{
				if (mainMenu.soundFxEnabled)
				{
					ballObj.audio.PlayOneShot(doorOpenSound);
				}
				// With canReEnter set, soundPlayed stays false, so the sound plays on every entry;
				// the door animation replays on every entry either way.
				if (!canReEnter)
				{
					soundPlayed = true;
				}
			}
			doorToOpen.animation.Play("doorOpen");
			if (laserObject)
			{
				laserObject.renderer.enabled = true;
			}
			if (buttonObject)
			{
				buttonObject.animation.Play("buttonAnim");
			}
			if (objToDisable)
			{
				objToDisable.SetActive(false);
			}
		}
	}
}
[Serializable]
public class fanTrigger : MonoBehaviour
{
	public Vector3 forceDir;

	public virtual void OnTriggerStay(Collider collider)
	{
		// Force is added on every physics step while any collider stays inside, and forceDir is
		// used as given in world terms.
		collider.rigidbody.AddForce(forceDir);
	}
}
[Serializable]
public class laserDoorClose : MonoBehaviour
{
	private GameObject doorToClose;

	public GameObject laserObject;

	[NonSerialized]
	public static AudioClip doorCloseSound;

	private GameObject ballObj;

	public virtual void Start()
	{
		if (doorCloseSound == null)
		{
			doorCloseSound = (AudioClip)Resources.Load("sounds/doorClose");
		}
		doorToClose = GameObject.Find("door1");
		laserObject.renderer.enabled = false;
		ballObj = GameObject.Find("ball");
	}
	public virtual void OnTriggerEnter(Collider collision)
	{
		// The trigger only acts while the laser is visible, which is after a doorSwitch has turned
		// it on.
		if (laserObject.renderer.enabled && collision.collider.tag == "ballTag")
		{
			if (mainMenu.soundFxEnabled)
			{
				ballObj.audio.PlayOneShot(doorCloseSound);
			}
			// Clearing soundPlayed lets doorSwitch1 play its opening sound again the next time the
			// ball enters it.
			doorSwitch doorSwitch = GameObject.Find("doorSwitch1").GetComponent("doorSwitch") as doorSwitch;
			doorSwitch.soundPlayed = false;
			doorToClose.animation.Play("doorClose");
			laserObject.renderer.enabled = false;
		}
	}
}
[Serializable]
public class WaterTrigger : MonoBehaviour
{
	[NonSerialized]
	public static int triggersEntered;

	private bool entered;

	private GameObject electricObject;

	private GameObject ballObj;

	public virtual void Start()
	{
		// The counter is static, so every trigger adds to the same total; each Start resets it to
		// 0.
		triggersEntered = 0;
		ballObj = GameObject.Find("ball");
	}
	public virtual void OnTriggerEnter(Collider collision)
	{
		// The entered flag makes each trigger count only once, and only the four named boxes
		// count.
		if (!entered && (collision.collider.name == "Box1-col" || collision.collider.name == "Box2-col" || collision.collider.name == "Box3-col" || collision.collider.name == "Box4-col"))
		{
			entered = true;
			triggersEntered++;
			if (mainMenu.soundFxEnabled)
			{
				ballObj.audio.PlayOneShot(ballScript.waterSplashSound);
			}
			UnityEngine.Object.Destroy(collision.collider.rigidbody);
			// The fourth counted box destroys the object named "electric".
			if (triggersEntered == 4)
			{
				electricObject = GameObject.Find("electric");
				UnityEngine.Object.Destroy(electricObject);
			}
		}
	}
}
[Serializable]
public class PulseAlpha : MonoBehaviour
{
	private Renderer thisRenderer;

	public virtual void Start()
	{
		thisRenderer = renderer;
	}
	public virtual void Update()
	{
		// PingPong runs from 0 to 0.6 and back, so dividing by 0.5 gives alpha from 0 to 1.2; for
		// example, t = 0.3 gives 0.6.
		float alpha = Mathf.PingPong(Time.time, 0.6f);
		alpha /= 0.5f;
		Color color = thisRenderer.material.color;
		color.a = alpha;
		thisRenderer.material.color = color;
	}
}
[Serializable]
public class BallCounterTrigger : MonoBehaviour
{
	[NonSerialized]
	public static int ballsEntered;

	private bool entered;

	private GameObject doorObject;

	public virtual void Start()
	{
		ballsEntered = 0;
	}
	public virtual void OnTriggerEnter(Collider collision)
	{
		if (!entered && (collision.collider.name == "rigid_1" || collision.collider.name == "rigid_2" || collision.collider.name == "rigid_3" || collision.collider.name == "rigid_4"))
		{
			entered = true;
			ballsEntered++;
			UnityEngine.Object.Destroy(collision.collider.rigidbody);
			UnityEngine.Object.Destroy(collision.collider);
			// Only the fourth counted ball plays the door animation on "anim-ground".
			if (ballsEntered == 4)
			{
				doorObject = GameObject.Find("anim-ground");
				doorObject.animation.Play("doorOpen");
			}
		}
	}
}
[Serializable]
public class DoorTrigger : MonoBehaviour
{
	public GameObject doorToOpen;

	public virtual void OnTriggerEnter(Collider collision)
	{
		if (collision.collider.tag == "ballTag")
		{
			// The part of this object's name after its first six characters picks the animation
			// clip, and the ball's position becomes the new spawn point.
			doorToOpen.animation.Play("doorOpen" + gameObject.name.Substring(6, gameObject.name.Length - 6));
			ballScript.spawnPoint = collision.collider.transform.position;
		}
	}
}
[Serializable]
public class LogoSplash : MonoBehaviour
{
	public Texture2D logoImage;

	private float logoAlphaVal;

	private bool fadeOutNow;

	private int logoSize;

	public virtual void Start()
	{
		// The logo is a square no taller than 540 pixels; on a 1280x720 screen it is 540 and the
		// shift by one halves the spare space, giving x 370 and y 90.
		if (Screen.height < 540)
		{
			logoSize = Screen.height;
		}
		else
		{
			logoSize = 540;
		}
		Time.timeScale = 1f;
		Invoke("fadeOut", 4f);
	}
	public virtual void OnGUI()
	{
		if (fadeOutNow)
		{
			GUI.Label(new Rect(30f, Screen.height - 45, 100f, 50f), "Loading...");
		}
		Color color = GUI.color;
		color.a = logoAlphaVal;
		GUI.color = color;
		GUI.DrawTexture(new Rect(Screen.width - logoSize >> 1, Screen.height - logoSize >> 1, logoSize, logoSize), logoImage);
		color = GUI.color;
		color.a = 1f;
		GUI.color = color;
	}
	public virtual void Update()
	{
		// After a 0.2 s delay, alpha rises at 1.5 per second (about 0.67 s to full) until fadeOut
		// starts lowering it.
		if (!(Time.timeSinceLevelLoad <= 0.2f))
		{
			if (!fadeOutNow)
			{
				if (!(logoAlphaVal >= 1f))
				{
					logoAlphaVal += 1.5f * Time.deltaTime;
				}
			}
			else
			{
				logoAlphaVal -= 1.5f * Time.deltaTime;
			}
		}
		// Space cancels the four-second timer so the fade starts at once.
		if (Input.GetKeyDown(KeyCode.Space))
		{
			CancelInvoke("fadeOut");
			fadeOut();
		}
	}

	public virtual void fadeOut()
	{
		fadeOutNow = true;
		// The scene loads 0.6 s after the fade begins, when alpha has dropped by about 0.9.
		Invoke("loadStartUp", 0.6f);
	}

	public virtual void loadStartUp()
	{
		Application.LoadLevel("startup");
	}
}
