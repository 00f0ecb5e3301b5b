/*
 * Shows the entry screen with three actions: an engage button leading to the login page, a not-now
 * button leading to suggested items without logging in, and an unstyled, invisible button at
 * aboutRect that opens an about page. Start loads textures, builds styles and fixes the layout for
 * GCInfo.portraitMode; nothing recomputes it later, and Update does nothing.
 */
using UnityEngine;

public class GCMainPage : ScriptableObject
{
	private Texture2D bgImage,logo,welcome,about;
	private GUIStyle	GcButton,aboutButton,skipButton;

	public Rect gcBtnRect, skipR,logoRect, aboutRect,welcomeRect;
	
	public void Start(){
		logo=Resources.Load("GcLogin/GC_logo") as Texture2D;
		welcome=Resources.Load("GcLogin/Welcome to") as Texture2D;
		about=Resources.Load("GcLogin/What is GameChanger") as Texture2D;
			
		GcButton = new GUIStyle();
		GcButton.normal.background = Resources.Load("GcLogin/Engage_off") as Texture2D;
		GcButton.active.background = Resources.Load("GcLogin/Engage_on") as Texture2D;
		GcButton.hover.background = Resources.Load("GcLogin/Engage_on") as Texture2D;
		aboutButton=new GUIStyle();
		aboutButton.alignment=TextAnchor.MiddleLeft;
		aboutButton.normal.background=about;
			skipButton=new GUIStyle();
			skipButton.normal.background = Resources.Load("GcLogin/Not now_off") as Texture2D;
		skipButton.active.background = Resources.Load("GcLogin/Not now_on") as Texture2D;
		skipButton.hover.background = Resources.Load("GcLogin/Not now_on") as Texture2D;
		if (GCInfo.portraitMode) {
			bgImage=Resources.Load("GcLogin/New_Login") as Texture2D;
			gcBtnRect = new Rect (60.5f, 730, 659, 182);
			logoRect = new Rect (90 , 340 , 645,242);
			skipR = new Rect(535,1170,255,95);
			aboutRect=new Rect(25,1385,255,95);
			welcomeRect=new Rect(187,340,351,39);
			// This second assignment replaces the aboutRect set two lines above, so portrait uses
			// this one.
			aboutRect=new Rect(119.5f,950,561,48);
		}else {
			bgImage=Resources.Load("GcLogin/New_LoginLand") as Texture2D;
			gcBtnRect=new Rect(300.5f,520,659,182);
			logoRect=new Rect(317.5f,80,645,242);
			skipR=new Rect(1021,710,255,95);
			aboutRect=new Rect(130,740,561,48);
			welcomeRect=new Rect(414.5f,95,351,39);
		}
		GCManager.loading = false;
	}

	public void Update(){

	}
	public void Draw() {
		GCGUIExt.DrawTexture ( new Rect(0,0,GCInfo.MAX_WIDTH,GCInfo.MAX_HEIGHT) , bgImage);
		if (GCGUIExt.Button(gcBtnRect," ",GcButton)) {
			// PlayerPrefs.GetString returns an empty string for a missing key, so only a device
			// with no stored User_Name goes to the login page; otherwise the press does nothing
			// here.
			if(PlayerPrefs.GetString("User_Name")==string.Empty)
			GCManager.GoToPage(GCManager.PageName.Login_Page);
		}

		if (GCGUIExt.Button (skipR, " ", skipButton)) {
			GCManager.GoToPage(GCManager.PageName.SuggestedItem_Page);
			GCUserDetails.GetInstance().skipLogin=true;
		}

		if(GCGUIExt.Button(aboutRect, string.Empty, new GUIStyle())){
			Application.OpenURL("http://www.portal.example/about");
		}
	}
}
