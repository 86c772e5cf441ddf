/*
 * Drives the player character in a Unity scene: each frame it reads keyboard and mouse input,
 * moves the character with its CharacterController, and runs dialogue, the item bag, a mob fight,
 * scene-transition fades and a typed command console. Update is one long cascade in which an open
 * command field blocks everything else. Otherwise an active talker takes priority over the open
 * bag, the bag over the mob fight, and the fight over free walking and opening the bag. Other
 * components call the public methods (SetTalking, CollectItem, SetWarper, SetTransition and the
 * rest) to change state that Update then acts on in later frames. LateUpdate places the camera
 * after movement has been applied.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayerHandler : MonoBehaviour
{
	/// <summary>
	/// Set from outside; the mob-fight branch compares it with lastBeingPaunched to count each new
	/// hit once.
	/// </summary>
	public bool beingPaunched;
	public bool followingCursor;
	public int maxDistance;
	public float moveSpeed;
	public float bobThreshold;
	public float sceneDuration;
	public float fadeSpeed;
	public float sceneFadeSpeed;
	public float textFadeTime;
	public float moveCheckThreshold;
	public Vector3 camOffset;
	/// <summary>
	/// Nonzero means a teleport is pending: Update blocks walking while its magnitude is at least
	/// 0.05, then jumps there once and zeroes it.
	/// </summary>
	public Vector3 teleportTo;
	public Transform cursor;
	public GameObject peepBeat;
	public GameObject mob;
	public GameObject cows;
	public GameObject firework;
	public AudioClip pickup;
	public AudioClip speak;
	public AudioClip locked;
	public AudioClip paunch;
	public AudioClip suck;
	public RectTransform itemParent;
	public ParticleSystem paunches;
	public RawImage gradient;
	public RawImage character;
	public RawImage textbox;
	public RawImage itemIcon;
	public RawImage playerBack;
	public RawImage playerSkin;
	public RawImage playerHair;
	public RawImage playerBody;
	public RawImage playerPants;
	public RawImage scene;
	public RawImage fade;
	public RawImage paunchFade;
	public RawImage paunchFadeMask;
	public TextMeshProUGUI text;
	public TextMeshProUGUI sceneText;
	public Button bag;
	public Button selector;
	public InputField commander;
	public Itemizer itemizer;
	/// <summary>
	/// Item under use goes to this first, but only while it is active and less than 2 units away.
	/// </summary>
	public ActionHandler lastActioner;
	public Talker cowsTalker;
	/// <summary>
	/// Non-null means a dialogue is showing; Update steps through its strings and clears this field
	/// at the end.
	/// </summary>
	public Talker talker;
	public Ending ending1;
	public Ending ending2;
	public Ending ending3;
	/// <summary>
	/// True when the horizontal axis was held last frame, so one push steps the bag selection once
	/// instead of every frame.
	/// </summary>
	private bool keyLock;
	private bool inventoryOpen;
	/// <summary>
	/// Set when items change while the bag is open; the bag branch of Update then rebuilds the
	/// icons by closing and reopening.
	/// </summary>
	private bool inventoryDirty;
	private bool lastBeingPaunched;
	private bool bagClicked;
	private bool useClicked;
	/// <summary>
	/// Set after a click is used for dialogue or the bag, so a held button does not also set a walk
	/// target; cleared once the button is released.
	/// </summary>
	private bool mouseLock;
	/// <summary>
	/// When true, moves use transform.Translate and bypass the controller's collisions; the "clip"
	/// command toggles it.
	/// </summary>
	private bool clipping;
	private int talkLevel;
	private int selectedItem;
	private int lastSelectedItem;
	/// <summary>
	/// 0 means idle; 1 to 4 are the transition steps handled in Update; 5 ends the transition in
	/// the same frame.
	/// </summary>
	private int transitionStage;
	/// <summary>
	/// Counts hits in the mob fight: cows appear at 5 and the fight ends on the 9th.
	/// </summary>
	private int paunchCount;
	/// <summary>
	/// Built in Start as a mask with only bit 13 set, so mouse raycasts hit nothing outside that
	/// layer.
	/// </summary>
	private int layerMask;
	private float bob;
	private float halfBobThreshold;
	private float sceneTimer;
	private float fadeAmount;
	private float sceneAmount;
	private float textTimer;
	private float moveCheckTimer;
	private float lastPosX;
	private float lastPosZ;
	/// <summary>
	/// Names may repeat; lookups such as IndexOf and Remove act on the first match.
	/// </summary>
	private List<string> items;
	private Vector3 BOB_UP = new Vector3(0, 0.1f, 0);
	private Vector3 BOB_DOWN = Vector3.zero;
	private Vector3 worldForward;
	private Vector3 worldRight;
	private Vector3 moveVec;
	private Vector3 goToPosition;
	private Vector3 OFF_SCREEN = new Vector3(0, -10, 0);
	private Color FADE_OFF_COLOUR = new Color(1,1,1,0);
	private Camera mainCam;
	private CharacterController controller;
	private ParticleSystem poofs;
	private AudioSource sounder;
	private List<RawImage> itemIcons;
	private StateHandler stateHandler;
	private NPC zombieNPC;
	private Peep peep;
	private Talker lastTalker;
	/// <summary>
	/// The talker most recently passed to SetTalking; the item switch checks its name to decide
	/// what an item does.
	/// </summary>
	private Talker lastNPCTalker;
	/// <summary>
	/// The player's own Talker, used by SetMonologue for the player's own lines.
	/// </summary>
	private Talker myself;
	private Warper warper;
	
	void Start()
	{
		worldForward = new Vector3(0,0,1);
		worldRight = new Vector3(1,0,0);
		mainCam = Camera.main;
		stateHandler = GameObject.Find("StateHandler").GetComponent<StateHandler>();
		controller = GetComponent<CharacterController>();
		poofs = GetComponentInChildren<ParticleSystem>();
		zombieNPC = GetComponent<NPC>();
		myself = GetComponent<Talker>();
		sounder = GetComponent<AudioSource>();
		items = new List<string>();
		peep = GetComponentInChildren<Peep>();
		fade.color = FADE_OFF_COLOUR;
		scene.color = FADE_OFF_COLOUR;
		// Example: bobThreshold 0.4 gives 0.2, so the sprite sits down for 0.2 s and up for the
		// next 0.2 s while walking.
		halfBobThreshold = bobThreshold/2;
		gradient.gameObject.SetActive(false);
		character.gameObject.SetActive(false);
		playerBack.gameObject.SetActive(false);
		playerHair.gameObject.SetActive(false);
		playerSkin.gameObject.SetActive(false);
		playerBody.gameObject.SetActive(false);
		playerPants.gameObject.SetActive(false);
		textbox.gameObject.SetActive(false);
		bag.gameObject.SetActive(false);
		itemIcon.gameObject.SetActive(false);
		itemParent.gameObject.SetActive(false);
		selector.gameObject.SetActive(false);
		// SetTransition raises transitionStage to 1, so the reset to 0 below has to come after
		// this call.
		SetTransition(null, "");
		lastSelectedItem = -1;
		transitionStage = 0;
		layerMask = 1 << 13;
    }
	
	public void ClickBag()
	{
		bagClicked = true;
	}
	
	public void ClickUse()
	{
		useClicked = true;
	}
	
    void Update()
	{
		bool clicked = Input.GetMouseButtonDown(0);
		bool holding = Input.GetMouseButton(0);
		bool space = Input.GetKeyDown(KeyCode.Space);
		bool enter = Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return);
		bool esc = Input.GetKeyDown(KeyCode.Escape);
		// Field bagClicked is also read here, so the on-screen bag button counts as a bag key for
		// this frame; the local bag hides the Button field inside Update.
		bool bag = Input.GetKeyDown(KeyCode.I) || Input.GetKeyDown(KeyCode.X) || Input.GetKeyDown(KeyCode.Q) || Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.Tab) || Input.GetKeyDown(KeyCode.B) || bagClicked;
		bagClicked = false;
		bool openCommander = Input.GetKeyDown(KeyCode.BackQuote) || Input.GetKeyDown(KeyCode.Slash) || Input.GetKeyDown(KeyCode.Backslash);
		float moveH = Input.GetAxis("Horizontal");
		float moveV = Input.GetAxis("Vertical");
		
		if (esc)
			SceneManager.LoadScene("Menu");
		
		if (openCommander)
		{
			commander.gameObject.SetActive(true);
			commander.interactable = true;
			commander.Select();
		}
		
		// While the command field is interactable, Enter is the only input handled; movement,
		// dialogue and transitions all pause.
		if (commander.interactable)
		{
			if (enter)
			{
				HandleCommand();
				commander.text = "";
				commander.interactable = false;
				commander.gameObject.SetActive(false);
			}
		}
		else if (!commander.isFocused)
		{
			// Any keyboard or axis movement cancels click-to-walk.
			if (Mathf.Abs(moveH) > 0.01f || Mathf.Abs(moveV) > 0.01f)
			{
				followingCursor = false;
			}
			
			// mouse going somewhere or target
			if (inventoryOpen)
			{
				// mouseover select item
				if (clicked)
				{
					Ray ray = mainCam.ScreenPointToRay(Input.mousePosition);
					RaycastHit mouseRaycast;
					
					// With the bag open, a click left or right of the player (by more than 0.3
					// units on x) becomes moveH of -1 or 1, which the bag branch below reads as a
					// selection step.
					if (Physics.Raycast(ray, out mouseRaycast, maxDistance, layerMask))
					{
						Transform sceneryHit = mouseRaycast.transform.root;
						
						if (sceneryHit != null)
						{
							// The hit point is stored in goToPosition even though the bag uses
							// only its x.
							goToPosition = mouseRaycast.point;
							if (goToPosition.x < transform.position.x - 0.3f)
							{
								moveH = -1;
							}
							if (goToPosition.x > transform.position.x + 0.3f)
							{
								moveH = 1;
							}
						}
					}
				}
			}
			else if (holding && !mouseLock)
			{
				Ray ray = mainCam.ScreenPointToRay(Input.mousePosition);
				RaycastHit mouseRaycast;
				
				if (Physics.Raycast(ray, out mouseRaycast, maxDistance, layerMask))
				{
					Transform sceneryHit = mouseRaycast.transform.root;
					
					if (sceneryHit != null)
					{
						goToPosition = mouseRaycast.point;
						// The cursor marker is moved to the clicked ground point; when the player
						// is not following the cursor it is parked at OFF_SCREEN.
						cursor.transform.position = goToPosition;
						followingCursor = true;
					}
				}
			}
			
			if (!holding)
				mouseLock = false;
			
			if (followingCursor)
			{
				float fromX = transform.position.x;
				float fromZ = transform.position.z;
				float toX = goToPosition.x;
				float toZ = goToPosition.z;
				float x = toX - fromX;
				float z = toZ - fromZ;
				// Turns the offset to the target into a unit heading. Example: target 3 right and
				// 4 ahead gives angle about 0.6435, so moveH 0.6 and moveV 0.8.
				float angle = Mathf.Atan2(x, z);
				moveH = Mathf.Sin(angle);
				moveV = Mathf.Cos(angle);
				// Arrival means within 0.125 on both x and z, a square box rather than a radius.
				if (toX <= fromX + 0.125f && toX >= fromX - 0.125f && toZ <= fromZ + 0.125f && toZ >= fromZ - 0.125f)
				{
					followingCursor = false;
				}
			}
			else
			{
				cursor.transform.position = OFF_SCREEN;
			}
			
			moveCheckTimer += Time.deltaTime;
			// Every moveCheckThreshold seconds, the player stops following the cursor if it moved
			// less than 0.1 on both x and z since the last check, for example when blocked by a
			// wall.
			if (moveCheckTimer >= moveCheckThreshold)
			{
				if (Mathf.Abs(transform.position.x - lastPosX) < 0.1f && Mathf.Abs(transform.position.z - lastPosZ) < 0.1f)
					followingCursor = false;
				
				lastPosX = transform.position.x;
				lastPosZ = transform.position.z;
				moveCheckTimer = 0;
			}
			
			// talking to an NPC
			if (talker)
			{
				// Each confirm (Enter, Space or click) shows the next string; after the last one
				// the same press closes the dialogue.
				if (enter || space || clicked)
				{
					if (talkLevel < talker.strings.Count-1)
					{
						talkLevel++;
						
						// Lines in square brackets are the player's own; they show the layered
						// player portrait instead of the other character.
						if (IsMonologue(talker.strings[talkLevel]))
						{
							playerBack.gameObject.SetActive(true);
							playerHair.gameObject.SetActive(true);
							playerSkin.gameObject.SetActive(true);
							playerBody.gameObject.SetActive(true);
							playerPants.gameObject.SetActive(true);
							character.gameObject.SetActive(false);
						}
						else
						{
							playerBack.gameObject.SetActive(false);
							playerHair.gameObject.SetActive(false);
							playerSkin.gameObject.SetActive(false);
							playerBody.gameObject.SetActive(false);
							playerPants.gameObject.SetActive(false);
							character.gameObject.SetActive(true);
						}
						
						
						text.text = StripOfMonologue(talker.strings[talkLevel]);
						followingCursor = false;
						mouseLock = true;
					}
					else
					{
						// The cow talker's action runs only when its dialogue is dismissed, not
						// when it opens.
						if (talker == cowsTalker)
						{
							cowsTalker.CompleteAction(this);
						}
						// lastTalker keeps the closed talker, while lastNPCTalker (set in
						// SetTalking) is what item use checks.
						lastTalker = talker;
						talker = null;
						character.gameObject.SetActive(false);
						playerBack.gameObject.SetActive(false);
						playerHair.gameObject.SetActive(false);
						playerSkin.gameObject.SetActive(false);
						playerBody.gameObject.SetActive(false);
						playerPants.gameObject.SetActive(false);
						textbox.gameObject.SetActive(false);
						followingCursor = false;
						mouseLock = true;
					}
				}
			}
			else
			{
				// inventory revision
				if (inventoryOpen)
				{
					if (inventoryDirty)
					{
						inventoryDirty = false;
						CloseInventory();
						OpenInventory();
					}
					
					// moveH here can come from the keyboard axis or from the click mapping above.
					if (!keyLock)
					{
						if (moveH < -0.05f)
						{
							selectedItem--;
						}
						
						if (moveH > 0.05f)
						{
							selectedItem++;
						}
						
						// Selection wraps round at both ends.
						if (selectedItem < 0)
						{
							selectedItem = items.Count-1;
						}
						
						if (selectedItem > items.Count-1)
						{
							selectedItem = 0;
						}
					}
					
					if (selectedItem != lastSelectedItem)
					{
						// Icons sit at i*100 inside itemParent, so shifting the parent by
						// -selectedItem*100 brings the selected icon to the parent's origin; e.g.
						// item 2 at 200 ends at 0.
						itemParent.anchoredPosition = new Vector2(-selectedItem * 100, 0);
						text.text = itemizer.GetDescription(items[selectedItem]);
					}
					// lastSelectedItem is -1 after CloseInventory, so reopening always refreshes
					// the position and description.
					lastSelectedItem = selectedItem;
					
					// out of inventory
					if (bag || bagClicked)
					{
						followingCursor = false;
						bagClicked = false;
						CloseInventory();
						mouseLock = true;
					}
					
					// use an item
					if (enter || space || useClicked)
					{
						useClicked = false;
						bool usedByActioner = false;
						
						// The actioner gets the first chance to take the item; the per-item switch
						// runs only if it declines or is out of range.
						if (lastActioner != null && lastActioner.gameObject.activeInHierarchy && Vector3.Distance(transform.position, lastActioner.transform.position) < 2)
							usedByActioner = lastActioner.Activate(this, items[selectedItem]);
						
						if (!usedByActioner)
						{
							// Most cases follow one pattern: if the last talker has the expected
							// name, AttemptToCompleteTransaction decides by activity and distance,
							// and the item is removed on success; otherwise the player says a
							// line.
							switch (items[selectedItem])
							{
								/////// E1S1
								// scissors
								case "scissors":
									if (lastNPCTalker != null && lastNPCTalker.name == "MrKorokov")
									{
										if (AttemptToCompleteTransaction())
										{
											RemoveItem("scissors");
										}
										else
										{
											SetMonologue("I need to find Mr. Korokov");
										}
									}
									else
									{
										SetMonologue("These need to go to Mr. Korokov");
									}
								break;
								
								// sleepy coffee
								case "sleepy coffee":
									if (lastNPCTalker != null && lastNPCTalker.name == "Janitor")
									{
										if (AttemptToCompleteTransaction())
										{
											RemoveItem("sleepy coffee");
											// Giving the sleepy coffee also sets thinks to false
											// on the Janitor's NPC.
											lastNPCTalker.associatedNPC.thinks = false;
										}
										else
										{
											SetMonologue("I need to find the Janitor");
										}
									}
									else
									{
										SetMonologue("I'm not drinking that now");
									}
								break;
								
								// hot coffee
								case "coffee":
									if (lastNPCTalker != null && lastNPCTalker.name == "Janitor")
									{
										// The coffee is swapped for an empty cup without
										// completing the Janitor's action; only the sleepy coffee
										// counts.
										if (lastNPCTalker.gameObject.activeInHierarchy && Vector3.Distance(transform.position, lastNPCTalker.transform.position) < 2)
										{
											RemoveItem("coffee");
											CollectItem("coffee cup");
											SetMonologue("He drank that but still seems unwilling to do anything");
										}
										else
										{
											SetMonologue("I'm a tea drinker");
										}
									}
									else
									{
										SetMonologue("I'm a tea drinker");
									}
								break;
								
								/////// E1S2
								// bolt cutters
								case "bolt cutters":
									if (lastNPCTalker != null && lastNPCTalker.name == "Rebel")
									{
										if (AttemptToCompleteTransaction())
										{
											RemoveItem("bolt cutters");
										}
										else
										{
											SetMonologue("I need to find that delightful youth");
										}
									}
									else
									{
										SetMonologue("I don't know what I'm going to use these for");
									}
								break;
								
								// cans
								case "can":
									if (lastNPCTalker != null && lastNPCTalker.name == "Homeless guy")
									{
										if (AttemptToCompleteTransaction())
										{
											RemoveItem("can");
										}
										else
										{
											SetMonologue("I need to find that homeless guy");
										}
									}
									else
									{
										SetMonologue("I don't know what I'm going to use this for");
									}
								break;
								
								// sleeping pills
								case "sleeping pills":
									// Combining items: pills plus coffee make sleepy coffee, with
									// no talker needed.
									if (HasItem("coffee"))
									{
										RemoveItem("coffee");
										RemoveItem("sleeping pills");
										CollectItem("sleepy coffee");
										SetMonologue("I've mixed these into the coffee");
									}
									else
									{
										SetMonologue("I'm sure Mr. Korokov wouldn't appreciate me sleeping in his hour of need");
									}
								break;
								
								// umbrella
								case "umbrella":
									if (lastNPCTalker != null && lastNPCTalker.name == "Tourist")
									{
										if (AttemptToCompleteTransaction())
										{
											RemoveItem("umbrella");
										}
										else
										{
											SetMonologue("I need to find that ill-equipped tourist");
										}
									}
									else
									{
										SetMonologue("I don't know what I'm going to use this for");
									}
								break;
								
								/////// E2S1
								// wrench
								case "wrench":
									if (lastNPCTalker != null && lastNPCTalker.name == "Builder")
									{
										if (AttemptToCompleteTransaction())
										{
											RemoveItem("wrench");
										}
										else
										{
											SetMonologue("I need to find that stupid worker");
										}
									}
									else
									{
										SetMonologue("I don't know what I'm going to use this for");
									}
								break;
								
								// crisps
								case "packet of crisps":
									if (lastNPCTalker != null && lastNPCTalker.name == "Guard")
									{
										if (AttemptToCompleteTransaction())
										{
											RemoveItem("packet of crisps");
										}
										else
										{
											SetMonologue("I need to find that easily-bribed guard");
										}
									}
									else
									{
										SetMonologue("I don't know what I'm going to use these for");
									}
								break;
								
								/////// E2S2
								// coffee
								case "coffee cup":
									SetMonologue("There's a coffee machine in the reception");
								break;
								
								/////// E2S3
								// lock pick
								case "lockpick":
									if (lastNPCTalker != null && lastNPCTalker.name == "DoorThought")
									{
										if (AttemptToCompleteTransaction())
										{
											RemoveItem("lockpick");
										}
										else
										{
											SetMonologue("That's not going to help me here");
										}
									}
									else if (lastNPCTalker != null && lastNPCTalker.name == "DoorThought2")
									{
										SetMonologue("I don't want to know what's behind this door");
									}
									else if (lastNPCTalker != null && lastNPCTalker.name == "DoorThought3")
									{
										SetMonologue("No amount of lock picking is going to get me past a metal security door");
									}
									else
									{
										SetMonologue("This could come in handy");
									}
								break;
								
								// bobby pin
								case "bobby pin":
									if (lastNPCTalker != null && lastNPCTalker.name == "DoorThought")
									{
										SetMonologue("There's no way I can pick the lock on a door with just a bobby pin");
									}
									else
									{
										SetMonologue("You'd think I could use this for something really");
									}
								break;
								
								// dino
								case "dino":
									SetMonologue("This guy's coming along for the adventure");
								break;
								
								/////// E3S1
								// sandwich
								case "bite of sandwich":
									if (lastNPCTalker != null && lastNPCTalker.name == "Dog")
									{
										if (AttemptToCompleteTransaction())
										{
											RemoveItem("bite of sandwich");
										}
										else
										{
											SetMonologue("I don't know what I'm going to use this for");
										}
									}
									else
									{
										SetMonologue("I don't know what I'm going to use this for");
									}
								break;
								
								/////// E3S3
								// token
								case "gratitude token":
									if (lastNPCTalker != null && lastNPCTalker.name == "YingMartOwnerOutside")
									{
										if (AttemptToCompleteTransaction())
										{
											RemoveItem("gratitude token");
										}
										else
										{
											SetMonologue("I need to show this to the YingMart owner");
										}
									}
									else
									{
										SetMonologue("I don't know what I'm going to use this for");
									}
								break;
								
								// coin
								case "coin":
									if (lastNPCTalker != null && lastNPCTalker.name == "YingMartOwnerInside")
									{
										if (AttemptToCompleteTransaction())
										{
											RemoveItem("coin");
										}
										else
										{
											SetMonologue("I need to give this to the YingMart owner");
										}
									}
									else
									{
										SetMonologue("I don't know what I'm going to use this for");
									}
								break;
								
								/////// E4S1
								// glasses
								case "glasses":
									if (lastNPCTalker != null && lastNPCTalker.name == "DoorThought3")
									{
										// Here the item is kept even when the transaction
										// succeeds.
										AttemptToCompleteTransaction();
									}
									else if (lastNPCTalker != null && lastNPCTalker.name == "DoorThought2")
									{
										SetMonologue("I can't hack my way past a wooden door");
									}
									else if (lastNPCTalker != null && lastNPCTalker.name == "DoorThought")
									{
										SetMonologue("I can't hack my way past a wooden door");
									}
									else
									{
										SetMonologue("I don't know what I'm going to use these for");
									}
								break;
								
								/////// E4S2
								// firework
								case "fireworks1":
									// The fireworks form a chain: fireworks3 used on a barrel
									// becomes fireworks2, then fireworks1, and fireworks1 on a
									// barrel shows ending 1.
									if (lastNPCTalker == null)
									{
										SetMonologue("I need to put this in the last barrel");
									}
									else if (lastNPCTalker.name == "Barrel1" || lastNPCTalker.name == "Barrel2" || lastNPCTalker.name == "Barrel3")
									{
										if (AttemptToCompleteTransaction())
										{
											RemoveItem("fireworks1");
											stateHandler.Show(ending1.gameObject);
										}
										else
										{
											SetMonologue("I need to put this in the last barrel");
										}
									}
									else
									{
										SetMonologue("I need to put this in the last barrel");
									}
								break;
								
								case "fireworks2":
									if (lastNPCTalker == null)
									{
										SetMonologue("I need to put these in the last barrels");
									}
									else if (lastNPCTalker.name == "Barrel1" || lastNPCTalker.name == "Barrel2" || lastNPCTalker.name == "Barrel3")
									{
										if (AttemptToCompleteTransaction())
										{
											RemoveItem("fireworks2");
											CollectItem("fireworks1");
										}
										else
										{
											SetMonologue("I need to put these in the last barrels");
										}
									}
									else
									{
										SetMonologue("I need to put these in the last barrels");
									}
								break;
								
								case "fireworks3":
									if (lastNPCTalker == null)
									{
										SetMonologue("I need to decide what I'm going to do with these");
									}
									else if (lastNPCTalker.name == "Barrel1" || lastNPCTalker.name == "Barrel2" || lastNPCTalker.name == "Barrel3")
									{
										if (AttemptToCompleteTransaction())
										{
											RemoveItem("fireworks3");
											CollectItem("fireworks2");
										}
										else
										{
											SetMonologue("I need to decide what I'm going to do with these");
										}
									}
									else if (lastNPCTalker.name == "Boss2")
									{
										// Used on Boss2 or on a ColumnThought2 object, fireworks3
										// is consumed without turning into fireworks2.
										if (AttemptToCompleteTransaction())
										{
											RemoveItem("fireworks3");
										}
										else
										{
											SetMonologue("I need to decide what I'm going to do with these");
										}
									}
									else if (lastNPCTalker.name == "ColumnThought2" || lastNPCTalker.name == "ColumnThought2 (1)" || lastNPCTalker.name == "ColumnThought2 (2)" || lastNPCTalker.name == "ColumnThought2 (3)")
									{
										if (AttemptToCompleteTransaction())
										{
											RemoveItem("fireworks3");
										}
										else
										{
											SetMonologue("I need to decide what I'm going to do with these");
										}
									}
									else
									{
										SetMonologue("I need to decide what I'm going to do with these");
									}
								break;
								
								case "lighter":
									if (lastNPCTalker == null)
									{
										SetMonologue("I don't know what I'm going to use this for");
									}
									else if (lastNPCTalker.name == "Barrel1" || lastNPCTalker.name == "Barrel2" || lastNPCTalker.name == "Barrel3")
									{
										SetMonologue("This barrel is already on fire");
									}
									else if (lastNPCTalker.name == "Boss3")
									{
										// The lighter shows ending 2 at Boss3 and ending 3 at any
										// FireworksRigged object; on a barrel it only gives a
										// line.
										if (AttemptToCompleteTransaction())
										{
											RemoveItem("lighter");
											stateHandler.Show(ending2.gameObject);
										}
										else
										{
											SetMonologue("I need to decide what I'm going to do with this");
										}
									}
									else if (lastNPCTalker.name == "FireworksRigged" || lastNPCTalker.name == "FireworksRigged (1)" || lastNPCTalker.name == "FireworksRigged (2)" || lastNPCTalker.name == "FireworksRigged (3)")
									{
										if (AttemptToCompleteTransaction())
										{
											RemoveItem("lighter");
											stateHandler.Show(ending3.gameObject);
										}
										else
										{
											SetMonologue("I don't know what I'm going to use this for");
										}
									}
									else
									{
										SetMonologue("I don't know what I'm going to use this for");
									}
								break;
								
								default:
									SetMonologue("I don't know what I'm going to use this for");
								break;
							}
						}
					}
				}
				// mini-boss
				else if (mob != null)
				{
					// While mob is set, this branch runs every frame and keeps showing the mob and
					// facing the peep with SetDir(6).
					paunchFade.gameObject.SetActive(true);
					paunchFadeMask.gameObject.SetActive(false);
					stateHandler.Show(mob);
					peep.SetDir(6);
					
					if (beingPaunched)
					{
						peepBeat.SetActive(true);
						peep.gameObject.SetActive(false);
						
						// The particles and hit sound start only when not already playing, so a
						// long hit plays the sound once.
						if (paunches.isPlaying == false)
						{
							paunches.Play();
							PlaySound(paunch);
						}
					}
					else
					{
						peepBeat.SetActive(false);
						peep.gameObject.SetActive(true);
						paunches.Stop();
					}
					
					// Only a change from false to true adds to the count, so holding beingPaunched
					// for many frames is one hit.
					if (beingPaunched != lastBeingPaunched)
					{
						lastBeingPaunched = beingPaunched;
						if (beingPaunched)
						{
							paunchCount++;
						}
					}
					
					// This test holds on every frame while the count is 5, so Show(cows) is called
					// repeatedly until the next hit.
					if (paunchCount == 5)
					{
						stateHandler.Show(cows);
					}
					
					// The 9th hit ends the fight: movers and paunchers are destroyed, the mob NPCs
					// are frozen, the cow dialogue starts, and mob is cleared so this branch stops
					// running.
					if (paunchCount > 8)
					{
						stateHandler.Kill(peepBeat);
						peep.gameObject.SetActive(true);
						SetTalking(cowsTalker);
						paunches.Stop();
						
						foreach (Mover mover in cows.GetComponentsInChildren<Mover>())
						{
							Destroy(mover);
						}
						
						foreach (NPC npc in mob.GetComponentsInChildren<NPC>())
						{
							npc.moves = false;
							npc.thinks = false;
						}

						foreach (Pauncher pauncher in mob.GetComponentsInChildren<Pauncher>())
						{
							Destroy(pauncher);
						}
						
						foreach (Peep mobPeep in mob.GetComponentsInChildren<Peep>())
						{
							mobPeep.SetDir(6);
						}

						mob = null;
					}
				}
				else if (!zombieNPC.enabled && transitionStage == 0)
				{
					// An empty bag cannot be opened.
					if (items.Count > 0 && bag)
					{
						followingCursor = false;
						bagClicked = false;
						OpenInventory();
						mouseLock = true;
					}
					
					// moving
					if (teleportTo.magnitude < 0.05f)
					{
						// Only x and z are reset each frame; y is left as it was.
						moveVec.x = 0;
						moveVec.z = 0;
						// deltaTime is the frame time, so walking speed is in units a second.
						moveVec += worldForward * moveV * moveSpeed * Time.deltaTime;
						moveVec += worldRight * moveH * moveSpeed * Time.deltaTime;
						
						if (clipping)
						{
							transform.Translate(moveVec);
						}
						else
						{
							controller.Move(moveVec);
						}
					}
				}
			}
			
			// just in case
			if (transform.position.y > 0.5f)
			{
				transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);
			}
			// warping
			else if (teleportTo.magnitude > 0.05f)
			{
				followingCursor = false;
				// The controller is switched off around the direct position write and switched
				// back on afterwards.
				controller.enabled = false;
				controller.transform.position = teleportTo;
				controller.enabled = true;
				teleportTo = Vector3.zero;
			}
			
			// bobbing
			if (Mathf.Abs(moveH) > 0.05f || Mathf.Abs(moveV) > 0.05f)
			{
				bob += Time.deltaTime;
				
				if (!poofs.isPlaying)
					poofs.Play();
				
				if (bob > halfBobThreshold)
				{
					peep.transform.localPosition = BOB_UP;
				}
				else
				{
					peep.transform.localPosition = BOB_DOWN;
				}
				
				if (bob > bobThreshold)
				{
					bob = 0;
				}
			}
			else
			{
				poofs.Stop();
				peep.transform.localPosition = BOB_DOWN;
			}
			
			// direction
			if (moveH < 0)
			{
				peep.SetDir(6);
			}
			
			if (moveH > 0)
			{
				peep.SetDir(2);
			}

			switch (transitionStage)
			{
				// not moving
				case 0:
				break;
				
				// inverting during transition
				case 1:
				// Stage 1 calls warper.Activate every frame and does not advance by itself; the
				// stage changes only through SetTransition, SetSceneText, SetRawSceneText or a
				// skip press.
				if (warper != null)
				{
					warper.Activate(this);
					sceneText.gameObject.SetActive(true);
				}
				break;
				
				// rising cinematic
				case 2:
				// Without a scene texture, stages 2 and 3 are skipped one frame each.
				if (scene.texture != null)
				{
					// Example: sceneFadeSpeed 0.5 brings the picture from 0 to full in 2 seconds,
					// and stage 3 takes the same time back down.
					sceneAmount += (sceneFadeSpeed * Time.deltaTime);
					if (sceneAmount > 1)
					{
						sceneAmount = 1;
						transitionStage++;
					}
				}
				else
				{
					transitionStage++;
				}
				break;
				
				// falling cinematic
				case 3:
				if (scene.texture != null)
				{
					sceneAmount -= (sceneFadeSpeed * Time.deltaTime);
					if (sceneAmount < 0)
					{
						sceneAmount = 0;
						transitionStage++;
					}
				}
				else
				{
					transitionStage++;
				}
				break;
				
				// fade out delay
				case 4:
				// The black fade drains at fadeSpeed; from 1 with fadeSpeed 0.5 this stage lasts 2
				// seconds.
				fadeAmount -= (fadeSpeed * Time.deltaTime);
				if (fadeAmount < 0)
				{
					fadeAmount = 0;
					transitionStage++;
				}
				break;
				
				default:
				// Stages above 4 fade back to full while a warper is set; reaching stage 5 is
				// caught by the end check below in the same frame.
				if (warper != null)
				{
					if (sounder.isPlaying)
					sounder.Stop();
					
					fadeAmount += (fadeSpeed * Time.deltaTime);
					if (fadeAmount > 1)
					{
						fadeAmount = 1;
						transitionStage++;
					}
				}
				break;
			}
			
			fade.color = new Color(1,1,1,fadeAmount);
			
			if (scene.texture != null)
			{
				scene.color = new Color(1,1,1,sceneAmount);
			}
			
			// end transition
			if (transitionStage == 5 || (transitionStage > 0 && (enter || space || clicked)))
			{
				warper = null;
				transitionStage = 0;
				fadeAmount = 0;
				sceneAmount = 0;
				scene.color = FADE_OFF_COLOUR;
				fade.color = FADE_OFF_COLOUR;
				textTimer = 0;
			}
			
			// fading end text
			if (transitionStage == 0)
			{
				// After a transition ends, the scene caption stays for textFadeTime seconds and is
				// then hidden.
				if (textTimer < textFadeTime)
				{
					textTimer += Time.deltaTime;
				}
				else
				{
					sceneText.gameObject.SetActive(false);
				}
			}
			
			keyLock = Mathf.Abs(moveH) > 0.05f;
		}
	}
	
	void LateUpdate()
	{
		// for camera stuff
		mainCam.transform.position = transform.position + camOffset;
		mainCam.transform.LookAt(transform);
	}
	
	void OpenInventory()
	{
		inventoryOpen = true;
		gradient.gameObject.SetActive(true);
		itemIcon.gameObject.SetActive(true);
		textbox.gameObject.SetActive(true);
		itemParent.gameObject.SetActive(true);
		selector.gameObject.SetActive(true);
		// A new icon list is built on every open; CloseInventory destroys the previous icons
		// first, which is what the dirty rebuild relies on.
		itemIcons = new List<RawImage>();
		
		// selectedItem is reset only when the bag was closed; CollectItem may already have pointed
		// it at the new item.
		if (lastSelectedItem == -1)
		{
			selectedItem = 0;
		}
		
		int i = 0;
		foreach (string item in items)
		{
			// Each icon is a copy of the itemIcon template placed under itemParent at 100-unit
			// steps.
			RawImage icon = Instantiate(itemIcon, itemParent);
			icon.rectTransform.anchoredPosition = new Vector2(i*100,0);
			icon.texture = itemizer.GetIcon(item);
			itemIcons.Add(icon);
			i++;
		}
	}
	
	void CloseInventory()
	{
		inventoryOpen = false;
		gradient.gameObject.SetActive(false);
		itemIcon.gameObject.SetActive(false);
		textbox.gameObject.SetActive(false);
		itemParent.gameObject.SetActive(false);
		selector.gameObject.SetActive(false);
		lastSelectedItem = -1;
		
		if (itemIcons != null)
		{
			foreach (RawImage item in itemIcons)
			{
				if (item != null)
					Destroy(item.gameObject);
			}
		}
	}
	
	// give non-monologue string 
	bool AttemptToCompleteTransaction()
	{
		// Callers have already checked that lastNPCTalker is not null. Success needs the talker to
		// be active and less than 2 units away.
		if (lastNPCTalker.gameObject.activeInHierarchy && Vector3.Distance(transform.position, lastNPCTalker.transform.position) < 2)
		{
			CloseInventory();
			// The action completes before SetTalking, so the talker's first line is shown right
			// after the exchange.
			lastNPCTalker.CompleteAction(this);
			SetTalking(lastNPCTalker);
			return true;
		}
		return false;
	}
	
	// set the talker active
	public void SetTalking(Talker talker)
	{
		// talker.strings must have at least one entry, because index 0 is read at once.
		talkLevel = 0;
		this.talker = talker;
		lastNPCTalker = talker;
		character.texture = talker.portrait;
		textbox.gameObject.SetActive(true);
		
		if (IsMonologue(talker.strings[talkLevel]))
		{
			playerBack.gameObject.SetActive(true);
			playerHair.gameObject.SetActive(true);
			playerSkin.gameObject.SetActive(true);
			playerBody.gameObject.SetActive(true);
			playerPants.gameObject.SetActive(true);
			character.gameObject.SetActive(false);
		}
		else
		{
			playerBack.gameObject.SetActive(false);
			playerHair.gameObject.SetActive(false);
			playerSkin.gameObject.SetActive(false);
			playerBody.gameObject.SetActive(false);
			playerPants.gameObject.SetActive(false);
			character.gameObject.SetActive(true);
		}
		
		text.text = StripOfMonologue(talker.strings[talkLevel]);
		// Talkers linked to a mob play the suck sound instead of the speak sound.
		if (talker.mob == null)
		{
			PlaySound(speak);
		}
		else
		{
			PlaySound(suck);
		}
	}
	
	// own my own
	public void SetMonologue(string str)
	{
		// Closing the bag first means any item line replaces the bag view with a plain text box.
		CloseInventory();
		// With myself as talker, the next confirm press goes through the dialogue branch of
		// Update, which is what dismisses this line.
		talker = myself;
		textbox.gameObject.SetActive(true);
		playerBack.gameObject.SetActive(true);
		playerHair.gameObject.SetActive(true);
		playerSkin.gameObject.SetActive(true);
		playerBody.gameObject.SetActive(true);
		playerPants.gameObject.SetActive(true);
		character.gameObject.SetActive(false);
		text.text = StripOfMonologue(str);
		PlaySound(speak);
	}
	
	// give the player an item
	public void CollectItem(string item)
	{
		// Only names listed in itemizer.names are accepted; an unknown name adds nothing and shows
		// "Invalid item name".
		foreach (string name in itemizer.names)
		{
			if (name.Equals(item))
			{
				items.Add(item);
				// IndexOf gives the first match, so collecting a duplicate selects the earlier
				// copy.
				selectedItem = items.IndexOf(item);
				bag.gameObject.SetActive(items.Count > 0);
				PlaySound(pickup);
				if (inventoryOpen)
				{
					inventoryDirty = true;
				}
				return;
			}
		}
		SetMonologue("Invalid item name");
	}
	
	// get rid of an item
	public void RemoveItem(string item)
	{
		// Only the first copy is removed; a missing name leaves the list unchanged.
		items.Remove(item);
		bag.gameObject.SetActive(items.Count > 0);
		// The bag closes when its last item goes, so it is never open empty.
		if (inventoryOpen && items.Count == 0)
		{
			CloseInventory();
		}
		else if (inventoryOpen)
		{
			inventoryDirty = true;
		}
	}
	
	// check for item
	public bool HasItem(string name)
	{
		return items.Contains(name);
	}
	
	public void PlaySound(AudioClip clip)
	{
		sounder.PlayOneShot(clip);
	}
	
	bool IsMonologue(string str)
	{
		// Example: "[Hmm]" is a monologue, while "Hmm]" and "[Hmm" are not.
		return str.StartsWith("[") && str.EndsWith("]");
	}
	
	string StripOfMonologue(string str)
	{
		if (str.StartsWith("[") && str.EndsWith("]"))
		{
			// Drops the first and last character, so "[Hmm]" becomes "Hmm" and "[]" becomes an
			// empty string.
			return str.Substring(1, str.Length-2);
		}
		return str;
	}
	
	public void SetTransition(Texture setScene, string setSceneText)
	{
		scene.texture = setScene;
		sceneText.text = setSceneText;
		// Increments instead of assigning, so a call made during stage 1 moves the sequence on to
		// stage 2.
		transitionStage++;
	}
	
	public void SetSceneText(Texture setScene, string setSceneText)
	{
		PlaySound(suck);
		// Starts from full fade and jumps to stage 4, skipping the scene image so the screen fades
		// straight in.
		fadeAmount = 1;
		fade.color = new Color(1,1,1,fadeAmount);
		scene.texture = setScene;
		SetRawSceneText(setSceneText);
	}
	
	public void SetRawSceneText(string setSceneText)
	{
		sceneText.gameObject.SetActive(true);
		sceneText.text = setSceneText;
		// Stage 4 fades fadeAmount down to 0 and then ends the transition.
		transitionStage = 4;
	}
	
	public void SetWarper(Warper warper)
	{
		fadeAmount = 0f;
		sceneAmount = 0f;
		// Stage 1 makes the next Update activate this warper, which switches its zones.
		sceneTimer = sceneDuration;
		// Both amounts are reset so a new transition starts from clear overlays.
		transitionStage = 1;
		this.warper = warper;
	}
	
	public void Zombify()
	{
		// While this NPC component is enabled, Update skips walking and bag opening.
		zombieNPC.enabled = true;
	}
	
	public void Purify()
	{
		zombieNPC.enabled = false;
	}
	
	public void Cowify()
	{
		// Recolours both the world sprite and the dialogue portrait layers to the same grey, red
		// and white values.
		peep.SetHairColour(new Color(0.6875f, 0.6875f, 0.6875f));
		peep.SetBodyColour(new Color(0.59375f, 0.59375f, 0.59375f));
		peep.SetPantColour(new Color(1, 0, 0));
		peep.SetShoeColour(new Color(1, 1, 1));
		playerHair.color = new Color(0.6875f, 0.6875f, 0.6875f);
		playerBody.color = new Color(0.59375f, 0.59375f, 0.59375f);
		playerPants.color = new Color(1, 0, 0);
	}
	
	void HandleCommand()
	{
		// Input that is blank after trimming is ignored, which also avoids a parse error.
		if (commander.text.Trim().Length > 0)
		{
			try
			{
				string com = commander.text;
				string cmd = "";
				string param = "";
				
				// One leading '/', '`' or '\' is dropped, matching the keys that open the field.
				if (com.StartsWith("/") || com.StartsWith("`") || com.StartsWith("\\"))
				{
					com = com.Substring(1);
				}
				
				// Splits at the first space. Example: "tp 3,4" gives cmd "tp" and param "3,4",
				// which sets teleportTo to (3, 0.5, 4).
				if (com.Contains(" "))
				{
					int index = com.IndexOf(' ');
					cmd = com.Substring(0, index);
					param = com.Substring(index+1, com.Length - index - 1);
				}
				else
				{
					cmd = com;
				}
				
				// Unrecognised commands do nothing and show no message.
				switch (cmd)
				{
					case "impulse":
						CollectItem(param);
					break;
					
					case "warp":
					case "tp":
					case "teleport":
						// A param without a comma, or with text that does not parse as a number,
						// throws and reaches the catch below.
						string[] xy = param.Split(',');
						teleportTo = new Vector3(float.Parse(xy[0]), 0.5f, float.Parse(xy[1]));
					break;
					
					case "pos":
						SetMonologue("I'm at (" + transform.position.x + "," + transform.position.z + ")");
					break;
					
					case "clip":
						clipping = !clipping;
					break;
					
					case "noclip":
						clipping = false;
						SetMonologue("Not clipping anything now");
					break;
					
					case "god":
					case "godmode":
						SetMonologue("I feel invincible now!");
					break;
					
					case "end1":
						stateHandler.Show(ending1.gameObject);
					break;
					
					case "end2":
						stateHandler.Show(ending2.gameObject);
					break;
					
					case "end3":
						stateHandler.Show(ending3.gameObject);
					break;
					
					case "firework":
						// Spawns the firework prefab at the player's current position.
						Instantiate(firework).transform.position = transform.position;
					break;
					
					case "zombie":
					case "zombify":
						Zombify();
					break;
					
					case "pure":
					case "purify":
						Purify();
					break;
					
					case "cow":
					case "cowify":
						Cowify();
					break;
				}
			}
			catch (System.Exception e)
			{
				Debug.LogError(e);
				SetMonologue("Invalid command");
			}
		}
	}
}
