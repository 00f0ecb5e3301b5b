/*
 * Runs the sign-in screen, which shows one panel at a time: the login form, the registration form
 * while registerPop is set, or the password-reset form while resetPop is set. On a button press
 * Draw sets a pending flag (loginClick, registerClick or resetClick) and starts a GCManager call;
 * the flag blocks that panel's other actions until the call finishes. Update polls GCManager's
 * done flags, clears the pending flag and closes a panel or records a successful login, after
 * which Draw moves to the games list. Start must run before Draw, since it builds every style and
 * calls SetRect.
 */
using UnityEngine;

public class GCLoginPage : ScriptableObject
{
	private Texture2D bgImage,logo,loginForm,registerForm,resetForm;
	private GUIStyle	loginButton,skipButton,textStyle,
						noBtn,okBtn,textMiddle,textTerms,textTermsgray,
						backButton,registerStyle,resetStyle;
	
	private Rect 	logoRect= new Rect(90,140,645,242),
					loginFormRect=new Rect(70,475,660,568),
					loginNameRect = new Rect(125, 595, 550, 80),
					loginPassRect = new Rect(125, 780, 550, 80),
					loginBtnRect=new Rect(470,945,212,68),
					regBtnRect=new Rect(115,945,200,50),
					backBtnRect = new Rect(555, 1185, 171, 72),					
					regFormRect=new Rect(70,475,660,568),			
					regEmailRect = new Rect(190, 520, 385, 80),
					regNameRect=new Rect(190,650,385,80),
					regPassRect = new Rect(190, 780, 385, 80),
					regConfirmRect = new Rect(190, 910, 385, 80),
					regOkBtnRect=new Rect(125,1075,212,68),
					regTermsRect=new Rect(400,1095,660,30),
					regTermsRect1=new Rect(400,1125,660,30),
					resetMessageRect,
					resetPassBtn=new Rect(480,1060,300,50),
					resetOk=new Rect(125,1060,212,68),					
					rotateRect;

	/// <summary>
	/// uName starts with the stored login name from GCUserDetails when the object is created; the
	/// other fields start empty.
	/// </summary>
	private string 	uName=GCUserDetails.GetInstance().GetGCLoginName(),
					uPassword=string.Empty,
					rName=string.Empty,
					rPassword=string.Empty,
					rConfirm=string.Empty,
					rEmail=string.Empty,
					uEmail=string.Empty;
	
	/// <summary>
	/// loginStatus carries a successful login from Update into Draw, which navigates once and
	/// clears it; termsPop, when set, hides the whole registration panel.
	/// </summary>
	private bool 	loginClick,registerClick,popUp,loginStatus,
					registerPop,termsPop,resetPop,resetClick;

	private int loadimagedimension = 68;

	public void Start(){
		bgImage = Resources.Load ("GcLogin/BG") as Texture2D;
		logo = Resources.Load ("GcLogin/GC_logo") as Texture2D;
		loginForm = Resources.Load ("GcLogin/Login_box") as Texture2D;
		registerForm = Resources.Load ("GcLogin/RegisterBox") as Texture2D;
		resetForm=Resources.Load("GcLogin/Reset_box") as Texture2D;

		loginButton = new GUIStyle ();
		loginButton.normal.background = Resources.Load ("GcLogin/Login_on") as Texture2D;
		loginButton.active.background = Resources.Load ("GcLogin/Login_off") as Texture2D;
		loginButton.hover.background = Resources.Load ("GcLogin/Login_off") as Texture2D;

		skipButton=new GUIStyle();
		skipButton.normal.background = Resources.Load("GcLogin/Register_off") as Texture2D;
		skipButton.active.background = Resources.Load("GcLogin/Register_on") as Texture2D;
		skipButton.hover.background = Resources.Load("GcLogin/Register_on") as Texture2D;

		textStyle = new GUIStyle ();
		textStyle.normal.textColor = new Color (1.0f, 0.83f, 0.75f);
		textStyle.hover.textColor = new Color (1.0f, 0.83f, 0.75f);
		textStyle.active.textColor = new Color (1.0f, 0.83f, 0.75f);
		textStyle.alignment = TextAnchor.MiddleLeft;

		textMiddle = new GUIStyle ();
		textMiddle.normal.textColor = new Color (1.0f, 0.83f, 0.75f);
		textMiddle.hover.textColor = new Color (1.0f, 0.83f, 0.75f);
		textMiddle.active.textColor = new Color (1.0f, 0.83f, 0.75f);
		textMiddle.alignment=TextAnchor.MiddleCenter;
		textMiddle.padding.left=5;
		textMiddle.padding.right=5;
		textMiddle.wordWrap=true;

		textTerms= new GUIStyle ();
		textTerms.normal.textColor = Color.red;
		textTerms.hover.textColor = new Color (1.0f, 0.83f, 0.75f);
		textTerms.active.textColor = new Color (1.0f, 0.83f, 0.75f);
		textTerms.alignment=TextAnchor.MiddleCenter;
		textTerms.padding.left=5;
		textTerms.padding.right=5;
		textTerms.wordWrap=true;

		textTermsgray= new GUIStyle ();
		textTermsgray.normal.textColor = Color.gray;
		textTermsgray.alignment=TextAnchor.MiddleCenter;
		textTermsgray.padding.left=5;
		textTermsgray.padding.right=5;
		textTermsgray.wordWrap=true;

		noBtn=new GUIStyle();
		noBtn.normal.background = Resources.Load("Merchandise/No_on") as Texture2D;
		noBtn.active.background = Resources.Load("Merchandise/No_off") as Texture2D;
		noBtn.hover.background = Resources.Load("Merchandise/No_off") as Texture2D;

		okBtn=new GUIStyle();
		okBtn.normal.background = Resources.Load("GcLogin/ok_on") as Texture2D;
		okBtn.active.background = Resources.Load("GcLogin/ok_off") as Texture2D;
		okBtn.hover.background = Resources.Load("GcLogin/ok_off") as Texture2D;

		registerStyle=new GUIStyle();
		registerStyle.normal.background=Resources.Load("GcLogin/Register") as Texture2D;
		registerStyle.active.background= Resources.Load("GcLogin/Register_h") as Texture2D;
		registerStyle.hover.background= Resources.Load("GcLogin/Register_h") as Texture2D;

		resetStyle=new GUIStyle();
		resetStyle.normal.background = Resources.Load("GcLogin/resetpassword_h") as Texture2D;
		resetStyle.active.background =Resources.Load("GcLogin/resetpassword") as Texture2D;
		resetStyle.hover.background = Resources.Load("GcLogin/resetpassword") as Texture2D;

		backButton=new GUIStyle();
		backButton.normal.background = Resources.Load("GcLeader/Back_on") as Texture2D;
		backButton.active.background = Resources.Load("GcLeader/Back_off") as Texture2D;
		backButton.hover.background = Resources.Load("GcLeader/Back_off") as Texture2D;
		// SetRect runs before rotateRect is computed, so the spinner's y follows the orientation's
		// logo: 140 + 300 = 440 in portrait, 149 + 300 = 449 in landscape; x centers the 68-pixel
		// image across GCInfo.MAX_WIDTH.
		SetRect ();
		GCManager.loading = false;
		rotateRect = new Rect ( (GCInfo.MAX_WIDTH - loadimagedimension) /2, logoRect.y + 300 , loadimagedimension, loadimagedimension);
	}

	/// <summary>
	/// Both orientations give every rect a value; in landscape the logo sits left of the form, and
	/// the reset panel reuses loginFormRect and loginPassRect for its box and e-mail field.
	/// </summary>
	public void SetRect() {
		if (GCInfo.portraitMode) {
			logoRect = new Rect(90, 140, 645, 242);
			loginFormRect = new Rect (70, 475, 660, 568);
			resetMessageRect = new Rect (120, 575, 640, 150);
			loginNameRect = new Rect (125, 595, 550, 80);
			loginPassRect = new Rect (125, 780, 550, 80);
			loginBtnRect = new Rect (470, 945, 212, 68);
			resetOk = new Rect (294, 940, 212, 68);
			regBtnRect = new Rect (115, 970, 178, 33);
			backBtnRect = new Rect (20, 20, 171, 72);
			regFormRect = new Rect (70, 475, 660, 568);
			regEmailRect = new Rect (190, 520, 385, 80);
			regNameRect = new Rect (190, 650, 385, 80);
			regPassRect = new Rect (190, 780, 385, 80);
			regConfirmRect = new Rect (190, 910, 385, 80);
			regOkBtnRect = new Rect (294, 1000, 212, 68);
			regTermsRect = new Rect (50, 1075, 700, 50);
			regTermsRect1 = new Rect (50, 1110, 700, 50);
			resetPassBtn = new Rect (236, 1080, 328, 33);
			bgImage = Resources.Load ("GcLogin/BG") as Texture2D;
			logo = Resources.Load ("GcLogin/GC_logo") as Texture2D;
		} else {
			logoRect=new Rect(28,149,510,509);
			loginFormRect=new Rect(580,80,660,568);
			resetMessageRect=new Rect(610,190,600,150);
			loginNameRect = new Rect(645,205, 550, 80);
			loginPassRect = new Rect(645, 390, 550, 80);
			loginBtnRect = new Rect(980,546, 212, 68);
			resetOk=new Rect(815,540,212,68);
			regBtnRect = new Rect(630,570,178,33);
			backBtnRect = new Rect(20,706,171,71);
			regFormRect=new Rect(580,80,660,568);			
			regEmailRect = new Rect(700, 115, 385, 80);
			regNameRect=new Rect(700,250,385,80);
			regPassRect = new Rect(700, 375, 385, 80);
			regConfirmRect = new Rect(700, 505, 385, 80);
			regOkBtnRect=new Rect(804,600,212,68);
			regTermsRect=new Rect(550,700,700,50);
			regTermsRect1=new Rect(550,740,700,50);
			resetPassBtn=new Rect(750,720,328,33);
			bgImage=Resources.Load("GcLogin/BGL") as Texture2D;
			logo=Resources.Load("GcLogin/GC_logoL") as Texture2D;
		}
	}
	
	public void Update(){
		// loginClick and loginAPIDone are cleared whether or not the login worked, so a failed
		// attempt re-enables the form; only isLoggedIn sets loginStatus.
		if(GCManager.loginAPIDone){                            //user login api call process
			if(GCUserDetails.GetInstance().isLoggedIn)            //user login succesfully
				loginStatus=true;
			loginClick=false;                               
			GCManager.loginAPIDone=false;
		}

		// While a reset request is pending the e-mail text is cleared every frame; Reset has
		// already sent it by then.
		if (resetClick) {
			uEmail=string.Empty;
			if(GCManager.resetAPIDone){
				resetClick=false;
				// The reset panel closes only when the message contains "Sent"; otherwise it stays
				// open for another try.
				if(GCManager.errorMsg.Contains("Sent"))
					resetPop=false;
				}
		}
		if(registerClick && GCManager.registerAPIDone)
		{
			// The registration panel closes only on this exact message, but registerClick is
			// cleared either way so the form can be resubmitted.
			if(GCManager.errorMsg=="Successfully Registered")
				registerPop=false;
			registerClick=false;
		}
	}

	public void Draw() {
		GCGUIExt.DrawTexture ( new Rect(0,0,GCInfo.MAX_WIDTH,GCInfo.MAX_HEIGHT) , bgImage);
		
		GCGUIExt.DrawTexture(logoRect, logo);
		if(!registerPop && !resetPop){
			GCGUIExt.DrawTexture(loginFormRect, loginForm);

			uName=GCGUIExt.TextAreaLabled (loginNameRect,uName,"USER NAME", textStyle);
			uPassword=GCGUIExt.PasswordLabled(loginPassRect, uPassword , "PASSWORD", textStyle);
			// The button is evaluated before !loginClick, so it is still drawn and clickable while
			// a login is pending; only its action is skipped.
			if(GCGUIExt.Button(loginBtnRect," " ,loginButton ) && !loginClick){
				loginClick=true;
				string [] param = {uName,uPassword};
				GCManager.MakeCall(GCManager.APICall.LoginUser , param);
			}
			if(GCGUIExt.Button(regBtnRect," ",registerStyle ) && !loginClick){
				registerPop=true;
				Debug.Log("register");
			}

			if(GCGUIExt.Button(resetPassBtn," ",resetStyle)&& !loginClick){
				resetPop=true;
				Debug.Log("reset password");
			}

			if(GCGUIExt.Button(backBtnRect," ",backButton ) && !loginClick){
				GCManager.GoToPage (GCManager.PageName.Main_Page);
			}
		}
		else if(registerPop) {
			if(!termsPop){
				GCGUIExt.DrawTexture(regFormRect, registerForm);
					
				rEmail=GCGUIExt.TextAreaLabled (regEmailRect,rEmail,"E-MAIL", textStyle);
				rName=GCGUIExt.TextAreaLabled (regNameRect,rName,"USER NAME", textStyle);
				rPassword=GCGUIExt.PasswordLabled(regPassRect, rPassword , "PASSWORD", textStyle);
				rConfirm=GCGUIExt.PasswordLabled(regConfirmRect, rConfirm ,"CONFIRM PASSWORD",textStyle);
				// Pressing the terms link marks the terms as accepted on GCUserDetails and opens
				// the terms page in the browser.
				if(GCGUIExt.Button(regTermsRect1,"terms of service.",textTerms) && !registerClick) {
					GCUserDetails.GetInstance().termsAccepted = true;
					Application.OpenURL("http://www.portal.example/terms");
					GCUserDetails.GetInstance().termsAccepted=true;
					Debug.Log("terms");
				}
			
			
				GCGUIExt.Label(regTermsRect ,"By registering,You agree to accept the",textTermsgray);
				// registerClick and GCManager.loading are set before the call, so the form's
				// buttons stop acting until Update sees registerAPIDone.
				if(GCGUIExt.Button(regOkBtnRect," " , okBtn) && !registerClick){
					registerClick=true;
					GCManager.loading=true;
					Register();
				}

				if(GCGUIExt.Button(backBtnRect," " , backButton) && !registerClick) {
					registerPop=false;
				}
			}
		}
		else if(resetPop){
			GCGUIExt.DrawTexture(loginFormRect,resetForm);
			// The e-mail box uses loginPassRect, the second field position of the login form.
			uEmail=GCGUIExt.TextAreaLabled(loginPassRect,uEmail,"E-MAIL",textStyle);
			GCGUIExt.Label(resetMessageRect,"Forgot your password? Enter your email address.",textMiddle);
			if(GCGUIExt.Button(resetOk," " , okBtn) && !resetClick){
				resetClick=true;
				GCManager.loading=true;
				Reset();
			}
			
			if(GCGUIExt.Button(backBtnRect," " , backButton) && !resetClick) {
				resetPop=false;
			}
		}


		// Navigation happens in Draw rather than Update; clearing loginStatus afterward keeps
		// GoToPage from being called again on later frames.
		if (loginStatus) {
			GCManager.GoToPage (GCManager.PageName.ListOfGames_Page);
			loginStatus=false;
		}

		// While a login is pending a dimming texture covers the screen and the loading image spins
		// at rotateRect by GCManager.angle; both textures are loaded with Resources.Load on every
		// frame they are drawn.
		if (loginClick) {
			GCGUIExt.DrawTexture(new Rect (0, 0, GCInfo.MAX_WIDTH, GCInfo.MAX_HEIGHT), Resources.Load ("black_Alpha") as Texture2D);
			GCGUIExt.RotatingTexture(rotateRect  , Resources.Load ("loadImage") as Texture2D ,GCManager.angle); 
		}
	}
	

	/// <summary>
	/// resetClick is set just before this call in Draw, and Update clears uEmail only while it is
	/// set, so the typed address is read before it is cleared.
	/// </summary>
	void Reset() {
		resetClick = true;
		string[] param = {uEmail};
		GCManager.MakeCall(GCManager.APICall.ResetPassword, param);
	}
	/// <summary>
	/// Sends e-mail, name, password and confirmation, in that order, as the four call parameters.
	/// </summary>
	void Register()
	{
		string[] param = {rEmail,rName,rPassword,rConfirm};
		GCManager.MakeCall(GCManager.APICall.RegisterUser , param);
	}

}
