using UnityEngine;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

/// <summary>
/// Runs the GC portal: keeps the current page (Start once, Update each frame, Draw in OnGUI) and
/// talks to the portal server. Replies arrive on a background task and are applied in Update.
/// </summary>
public class GCManager : MonoBehaviour
{
	public enum PageName {Main_Page, Login_Page, ListOfGames_Page, LeaderBoard_Page, SuggestedItem_Page}
	public enum APICall {LoginUser, RegisterUser, ResetPassword, ShowGameList, RetrieveDetails}

	/// <summary>
	/// One entry of a list sent by the server; for partner games itemScore carries the game link.
	/// </summary>
	public class ListItem
	{
		public string itemName;
		public string itemScore;
		public Texture2D itemImage;
	}

	/// <summary>
	/// Base address of the portal server, e.g. http://127.0.0.1:8090. When left empty it is read
	/// from PlayerPrefs "GC_Server", then from the environment variable GC_SERVER.
	/// </summary>
	public string serverAddress;

	public static bool loading, loginAPIDone, registerAPIDone, resetAPIDone, listOfGamesDone;
	public static string errorMsg = string.Empty;
	public static float angle;
	public static List<ListItem> gameList = new List<ListItem>();

	private static GCManager instance;
	private static readonly HttpClient client = new HttpClient();
	private static List<KeyValuePair<APICall, Task<string>>> pending = new List<KeyValuePair<APICall, Task<string>>>();

	private Action pageStart, pageUpdate, pageDraw;
	private bool pageStarted;

	void Awake() {
		instance = this;
		pending.Clear();
		if (string.IsNullOrEmpty(serverAddress))
			serverAddress = PlayerPrefs.GetString("GC_Server");
		if (string.IsNullOrEmpty(serverAddress))
			serverAddress = Environment.GetEnvironmentVariable("GC_SERVER");
	}

	void Start() {
		// A page already asked for (GoToPage before the first frame) wins over the welcome page; a
		// returning player (a stored login name) is asked to log in again.
		if (pageDraw == null && !GCUserDetails.GetInstance().isLoggedIn && !GCUserDetails.GetInstance().skipLogin)
			GoToPage(GCUserDetails.GetInstance().GetGCLoginName() == string.Empty ? PageName.Main_Page : PageName.Login_Page);
	}

	void Update() {
		for (int i = 0; i < pending.Count; i++) {
			if (pending[i].Value.IsCompleted) {
				KeyValuePair<APICall, Task<string>> call = pending[i];
				pending.RemoveAt(i--);
				ApplyReply(call.Key, call.Value);
			}
		}
		if (loading)
			angle = (angle + 5.0f) % 360.0f;

		if (pageStart != null && !pageStarted) {
			pageStarted = true;
			pageStart();
		}
		if (pageStarted && pageUpdate != null)
			pageUpdate();
	}

	void OnGUI() {
		if (pageStarted && pageDraw != null)
			pageDraw();
	}

	/// <summary>
	/// Shows the page; pages that have no class close the portal. Opens a manager when the scene
	/// has none.
	/// </summary>
	public static void GoToPage(PageName page) {
		if (instance == null)
			new GameObject("GCManager").AddComponent<GCManager>();
		instance.pageStarted = false;
		instance.pageStart = instance.pageUpdate = instance.pageDraw = null;
		switch (page) {
		case PageName.Main_Page:
			GCMainPage main = ScriptableObject.CreateInstance<GCMainPage>();
			instance.SetPage(main.Start, main.Update, main.Draw);
			break;
		case PageName.Login_Page:
			GCLoginPage login = ScriptableObject.CreateInstance<GCLoginPage>();
			instance.SetPage(login.Start, login.Update, login.Draw);
			break;
		case PageName.ListOfGames_Page:
			GCListOfGames games = ScriptableObject.CreateInstance<GCListOfGames>();
			instance.SetPage(games.Start, games.Update, games.Draw);
			break;
		default:
			loading = false;
			break;
		}
	}

	void SetPage(Action start, Action update, Action draw) {
		pageStart = start;
		pageUpdate = update;
		pageDraw = draw;
	}

	/// <summary>
	/// Sends the call to the portal server; the matching done flag is cleared now and set when
	/// the reply is applied.
	/// </summary>
	public static void MakeCall(APICall call, params string[] param) {
		if (instance == null)
			new GameObject("GCManager").AddComponent<GCManager>();
		SetDone(call, false);
		loading = true;
		Task<string> task;
		if (string.IsNullOrEmpty(instance.serverAddress)) {
			task = Task.FromException<string>(new InvalidOperationException("No portal server set (GC_Server)"));
		} else {
			string server = instance.serverAddress.TrimEnd('/');
			switch (call) {
			case APICall.LoginUser:
				task = Post(server + "/login", "name", param[0], "password", param[1]);
				break;
			case APICall.RegisterUser:
				task = Post(server + "/register", "email", param[0], "name", param[1], "password", param[2], "confirm", param[3]);
				break;
			case APICall.ResetPassword:
				task = Post(server + "/reset", "email", param[0]);
				break;
			case APICall.ShowGameList:
				task = Get(server + "/games");
				break;
			default:
				task = Get(server + "/details?name=" + Uri.EscapeDataString(GCUserDetails.GetInstance().GetGCLoginName()));
				break;
			}
		}
		pending.Add(new KeyValuePair<APICall, Task<string>>(call, task));
	}

	static async Task<string> Post(string url, params string[] fields) {
		List<KeyValuePair<string, string>> form = new List<KeyValuePair<string, string>>();
		for (int i = 0; i < fields.Length; i += 2)
			form.Add(new KeyValuePair<string, string>(fields[i], fields[i + 1] ?? string.Empty));
		HttpResponseMessage response = await client.PostAsync(url, new FormUrlEncodedContent(form));
		return await response.Content.ReadAsStringAsync();
	}

	static async Task<string> Get(string url) {
		HttpResponseMessage response = await client.GetAsync(url);
		return await response.Content.ReadAsStringAsync();
	}

	static void ApplyReply(APICall call, Task<string> task) {
		loading = false;
		GCJSONObjects reply = null;
		if (task.IsFaulted) {
			errorMsg = "Could not reach the portal server: " + task.Exception.GetBaseException().Message;
		} else {
			try {
				reply = new GCJSONObjects(task.Result);
				errorMsg = reply.GetString("message");
			} catch (Exception) {
				errorMsg = "Bad reply from the portal server";
				reply = null;
			}
		}
		bool ok = reply != null && reply.GetString("status") == "ok";
		GCUserDetails details = GCUserDetails.GetInstance();
		switch (call) {
		case APICall.LoginUser:
			if (ok) {
				details.isLoggedIn = true;
				PlayerPrefs.SetString("User_Name", reply.GetString("name"));
			}
			break;
		case APICall.ShowGameList:
			gameList.Clear();
			if (ok) {
				foreach (GCJSONObjects game in reply.GetList("games")) {
					ListItem item = new ListItem();
					item.itemName = game.GetString("name");
					item.itemScore = game.GetString("link");
					item.itemImage = Resources.Load(game.GetString("image")) as Texture2D;
					gameList.Add(item);
				}
			}
			break;
		case APICall.RetrieveDetails:
			if (ok)
				details.gcPoints = reply.GetInt("points");
			break;
		}
		SetDone(call, true);
	}

	static void SetDone(APICall call, bool done) {
		switch (call) {
		case APICall.LoginUser: loginAPIDone = done; break;
		case APICall.RegisterUser: registerAPIDone = done; break;
		case APICall.ResetPassword: resetAPIDone = done; break;
		case APICall.ShowGameList: listOfGamesDone = done; break;
		}
	}
}
