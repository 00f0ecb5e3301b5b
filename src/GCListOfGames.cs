/*
 * Shows a scrollable grid of games as image buttons, each with its name underneath, and opens a
 * game's link when its button is tapped. Start loads textures, picks rects for the current
 * orientation and asks GCManager for the game list. Update waits for GCManager.listOfGamesDone,
 * then builds the grid once through SetList and requests player details; Draw paints nothing until
 * then. Scroll runs every frame, turning drags inside the panel into scroll offsets and, after
 * release, a decaying glide.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GCListOfGames : ScriptableObject
{
	/// <summary>
	/// One grid cell: the name and texture to draw, the URL to open, and the rect handed to
	/// GCGUIExt.AspectButton.
	/// </summary>
	struct GameItem
	{
		public string gameName;
		public Texture2D gameImage;
		public string gameLink;
		public Rect itemPos;
		public Rect namePos;
	}
	private const float inertiaDuration = 0.5f;

	private Texture2D bgImage, logo, panel, button;

	private Rect logoRect=new Rect(90, 140, 645, 242);
	private Rect panelRect = new Rect(95, 400, 568, 623);
	private Rect scrollRect = new Rect(170, 460, 475, 550);			// used for scroll view height
	private Rect gcPointRect = new Rect(100, 155, 250, 50);
	private Rect skipRect = new Rect(278,1040, 212, 68);
	private Rect startPos ;
	private Rect scrollEndRect;
	private Rect panelTemplate;
	private int ObjectsPerRow = 2;			// Objects in one row

	private GUIStyle buttonStyle;
	private GUIStyle scrollStyle;
	private GUIStyle gcStyle;
	private GUIStyle skipButton;
	private GCJSONObjects jObject ;
	private List<GameItem> gameList ;

	private float scrollVelocity = 0.0f;
	private float timeTouchPhaseEnded;
	private Vector2 scrollPosition ;

	private bool _done;

	/// <summary>
	/// _Y holds the last touch height measured from the screen top, diff the offset subtracted from
	/// the scroll position each frame, _speed the release speed in pixels per second that decays
	/// during the glide, and acc that speed turned into a capped per-frame step.
	/// </summary>
	float _Y;
	float diff;
	float _speed;
	float acc;

	float lableSize;

	private bool _autoSlide ;


	public void Start ()
	{
		panel = Resources.Load ("GcGameList/Veldelor_games_bg") as Texture2D;
		button = Resources.Load("GcGameList/Bg_lower") as Texture2D;
		startPos = new Rect (200, 470, 150, 125);
		gameList = new List<GameItem> ();
		buttonStyle = new GUIStyle ();
		scrollStyle = new GUIStyle ();
		scrollPosition = new Vector2 ();
		diff = 0.0f;
		_speed = 0.0f;
		acc = 0.0f;
		lableSize = 45.0f;
		SetRect ();
		GCManager.MakeCall (GCManager.APICall.ShowGameList);
	
	}

	/// <summary>
	/// Chooses rects and the background and logo textures by GCInfo.portraitMode; it must run
	/// before SetList, which reads startPos and scrollRect.
	/// </summary>
	public void SetRect ()
	{
		if (GCInfo.portraitMode) {
			logoRect = new Rect (90, 140, 645, 242);
			panelRect = new Rect (95, 400, 568, 623);
			scrollRect = new Rect (170, 460, 900, 550);
			gcPointRect = new Rect (100, 155, 250, 50);
			skipRect = new Rect (278, 1040, 212, 68);
			startPos = new Rect (200, 470, 150, 125);
			bgImage = Resources.Load ("GcLogin/BG") as Texture2D;
			logo = Resources.Load ("GcLogin/GC_logo") as Texture2D;
		} else {
			startPos=new Rect(250,170,150,125);
			gcPointRect=new Rect(5,55,250,50);
			logoRect=new Rect(145,100,990,60);
			panelRect=new Rect(145,100,990,523);
			scrollRect = new Rect(220, 160, 1380, 450);
			skipRect=new Rect(514,706,252,68);
			bgImage = Resources.Load ("GcLogin/BGL") as Texture2D;
			logo = Resources.Load ("GcGameList/ON") as Texture2D;
		}
		gcStyle = new GUIStyle ();
		gcStyle.normal.textColor = Color.white;
		gcStyle.alignment = TextAnchor.MiddleLeft;
		gcStyle.padding.left = 5;
	}

	public void Update ()
	{
		// _done makes this block run once, so the grid is built and player details are requested a
		// single time.
		if (GCManager.listOfGamesDone && !_done ) {		// list of games loaded
			SetList ();							// for showing list of games
			GCManager.loading = false;
			GCManager.MakeCall(GCManager.APICall.RetrieveDetails);      //player details api call
			_done = true;
		}
		Scroll ();
	
	}
	public void Draw ()
	{
		if (_done) {

			GCGUIExt.DrawTexture ( new Rect(0,0,GCInfo.MAX_WIDTH,GCInfo.MAX_HEIGHT) , bgImage);
			GCGUIExt.DrawTexture (panelRect, panel);
			GCGUIExt.DrawTexture (logoRect, logo);
			GCGUIExt.Label (gcPointRect, "GC: "+GCUserDetails.GetInstance().gcPoints, gcStyle);


			scrollPosition = GUI.BeginScrollView (GCInfo.Converter(scrollRect), scrollPosition, GCInfo.Converter(scrollEndRect));
				for (int i=0; i<gameList.Count; i++) {
						
						GameItem item = gameList [i];
						

				// buttonStyle is shared by every cell and changed in place: a null image leaves
				// the background set by the previous label step, and that step's font and word
				// wrap also carry into the next button.
				if(item.gameImage != null)
					buttonStyle.normal.background = item.gameImage ;
				buttonStyle.normal.textColor = Color.white;
				
				buttonStyle.alignment = TextAnchor.UpperLeft;
				
				if(GCGUIExt.AspectButton(item.itemPos, " " , buttonStyle , button) ) {		// if game chosed
					
					Application.OpenURL(item.gameLink);					// game link
					
				}	
				// The name label sits directly below the button's aspect-corrected rect, 5 pixels
				// wider and lableSize (45) high.
				Rect aspectbuttonRectGadet = GCGUIExt.GetAspectbuttonRect(item.itemPos);
				buttonStyle.normal.background = button;
				buttonStyle.font=GCGUIExt.getRightFont(GCGUIExt.FontType.Small);
				buttonStyle.wordWrap=true;
				GUI.Label (new Rect (aspectbuttonRectGadet.x, aspectbuttonRectGadet.y + aspectbuttonRectGadet.height, aspectbuttonRectGadet.width + 5.0f,lableSize), item.gameName, buttonStyle);
			}
			GUI.EndScrollView ();
			if (GCGUIExt.Button (skipRect, " ",skipButton)) {
				GCInfo.leaderTab=GCInfo.TabToShow.Leader;
				GCManager.GoToPage (GCManager.PageName.LeaderBoard_Page);
			}
		}
	}

		
	void SetList ()
	{
		Rect position = startPos;
		if (!GCInfo.portraitMode) {
			// Landscape switches to four per row; nothing here sets it back to two.
			ObjectsPerRow =4;
		}
		// Portrait example (two per row, startPos 200,470): item 0 at (200,470), item 1 at
		// (405,470), item 2 starts a row at (200,710), item 3 at (405,710). In landscape items 1
		// to 3 step right by 205 and item 4 returns to x=250 one row down, since a multiple of
		// four is also even.
		for (int i=0; i<GCManager.gameList.Count; i++) {
			if (i % ObjectsPerRow != 0) {
				position.x += 205;
			} else if ( (i != 0) && (i % 2 == 0) ) {
				position.x = startPos.x;
				position.y += 240;
			}
			GameItem item = new GameItem();
			item.gameName = GCManager.gameList [i].itemName;
			// gameLink is filled from the source item's itemScore; Draw passes it to
			// Application.OpenURL.
			item.gameLink = GCManager.gameList [i].itemScore;
			item.gameImage = GCManager.gameList [i].itemImage;
			item.itemPos = position;
			gameList.Add (item);
		}
		// Content height reaches the last item's top (startPos with no items) plus one label
		// height, e.g. 470 + 45 = 515 for a single row in portrait.
		scrollEndRect = new Rect (scrollRect.x,scrollRect.y-10, scrollRect.width-45, position.y  + lableSize);
		skipButton=new GUIStyle();
		skipButton.normal.background = Resources.Load("GcGameList/Continue_on") as Texture2D;
		skipButton.active.background = Resources.Load("GcGameList/Continue_off") as Texture2D;
		skipButton.hover.background = Resources.Load("GcGameList/Continue_off") as Texture2D;
		scrollStyle.normal.background = Resources.Load ("GcGameList/Scrolling_bg") as Texture2D;
	}

		void Scroll ()
	{
		if ( _autoSlide ) {
			
			// With a zero frame time, as at a time scale of 0, the scale is reset to 1 so later
			// frames advance; on this frame the division gives infinity, which the cap turns into
			// 25.
			if (Time.deltaTime == 0) {
				Time.timeScale = 1.0f;
			}
			
			// Example: _speed 600 with a 0.02 s frame gives 600 / 2 = 300, capped to 25 pixels
			// this frame; each frame then keeps 80% of the speed, and the step keeps the last
			// drag's direction.
			acc = _speed / ( Time.deltaTime * 100.0f );
			if (acc > 25.0f) {
				acc = 25.0f;
			}
			
			_speed *= 0.8f;
			
			if( diff < 0 ) {
				diff = -acc;
			} else {
				diff = acc;
			}

			// Once _speed drops below 1 a second decay runs; as it only shrinks a value already
			// under 1, the inner check always stops the glide in this same frame and zeroes diff.
			if (_speed < 1.0f) {
				acc = _speed / ( Time.deltaTime * 100.0f );
				if (acc > 25.0f) {
					acc = 25.0f;
				}
				
				_speed *= 0.8f;
				
				if( diff < 0 ) {
					diff = -acc;
				} else {
					diff = acc;
				}
				if (_speed < 1.0f) {
					_autoSlide = false;
					_speed = 0; 
					diff = 0.0f;
				}
			}


		}

		// The panel rect is converted every frame, so only touches inside the drawn panel scroll
		// the list.
		panelTemplate=GCInfo.Converter (panelRect);

		Touch[] touches = Input.touches;
		
		foreach (Touch touch in touches) {
					if (panelTemplate.Contains (touch.position)) {
			if (touch.phase == TouchPhase.Began) {
				_autoSlide = false;
				// Touch y is measured from the screen bottom; subtracting it from Screen.height
				// gives a top-down value, so dragging down makes diff positive and the content
				// follows the finger.
				_Y = Screen.height - touch.position.y;
				diff = 0.0f;
			}
			if (touch.phase == TouchPhase.Moved) {
				diff = (Screen.height - touch.position.y) - _Y;
				_Y = Screen.height - touch.position.y;
			} else if (touch.phase == TouchPhase.Stationary) {
				diff = 0.0f;
			} else if (touch.phase == TouchPhase.Ended) {
				// Release speed is the last frame's drag distance divided by that frame's time
				// (none on a frame of no time, as while paused); any nonzero value starts the glide.
				_speed = (Time.deltaTime > 0) ? Mathf.Abs (diff) / Time.deltaTime : 0.0f;
							if ((int)_speed != 0) {
								_autoSlide = true;
							}
			}
					}
		}

		// Applied every frame: the drag while the finger moves, then the glide until it ends and
		// resets diff.
		scrollPosition.y -= diff;
	}

}
