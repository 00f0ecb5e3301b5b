// The GC portal's pages against the portal server stand-in, clicked and typed as a player would.
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class Portal : Fixture, IDisposable
{
	readonly PortalServer server = PortalServer.Start(FreePort());

	public new void Dispose()
	{
		server.Stop();
		base.Dispose();
	}

	static int FreePort()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	static bool Shows(string text) { return GUI.DrawnTexts.Any(t => t.Contains(text)); }

	/// <summary>The menu with the portal pointed at the given server; the welcome page's join button leads to the login page.</summary>
	static void OpenLogin(string address)
	{
		PlayerPrefs.SetString("GC_Server", address);
		Application.LoadLevel(Scenes.Menu);
		Wait(0.1f);
		Click(630, 611);
		Assert.True(Shows("USER NAME"));
	}

	/// <summary>Ann registered, then her name and that password sent from the login page.</summary>
	void LogIn(string password)
	{
		OpenLogin("http://127.0.0.1:" + server.Port);
		GCManager.MakeCall(GCManager.APICall.RegisterUser, "ann@example.org", "Ann", "secret", "secret");
		Reply(() => GCManager.registerAPIDone);
		Fill(920, 260, "Ann");
		Fill(920, 445, password);
		Click(1086, 580);
	}

	static void Reply(Func<bool> shown) { Assert.True(WaitFor(shown, 10f, 20), GCManager.errorMsg); }

	[Fact]
	public void RegisterThenLoginListsThePartnerGames()
	{
		OpenLogin("http://127.0.0.1:" + server.Port);
		Click(719, 586); // register
		Fill(890, 170, "ann@example.org");
		Fill(890, 305, "Ann");
		Fill(890, 430, "secret");
		Fill(890, 560, "secret");
		Click(910, 634); // ok
		Reply(() => GCManager.errorMsg == "Successfully Registered" && !Shows("E-MAIL"));
		Fill(920, 260, "Ann");
		Fill(920, 445, "secret");
		Click(1086, 580); // login
		Reply(() => GCManager.gameList.Count == 5 && Shows("GC: 0"));
		Assert.True(GCUserDetails.GetInstance().isLoggedIn);
		Assert.Equal("Ann", PlayerPrefs.GetString("User_Name"));
		Assert.Equal("Sky Garden", GCManager.gameList[0].itemName);
		// A drag on the list released while time stands still (as the results' log-in prompt leaves it)
		// starts no endless glide that sets the game going again.
		Time.timeScale = 0f;
		foreach (TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Moved, TouchPhase.Ended }) {
			Input.SetTouches(new[] { new Touch { phase = phase, position = new Vector2(640f, phase == TouchPhase.Began ? 400f : 380f) } });
			Engine.Step(Frame);
		}
		Wait(0.2f);
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void AGamesListTheServerCannotSendOpensEmpty()
	{
		LogIn("secret");
		Reply(() => GCUserDetails.GetInstance().isLoggedIn);
		server.Stop();
		Reply(() => Shows("GC: 0") && !GCManager.loading);
		Assert.Empty(GCManager.gameList);
	}

	[Fact]
	public void AWrongPasswordIsRefusedAndAResetNeedsAKnownEMail()
	{
		LogIn("wrong");
		Reply(() => GCManager.errorMsg == "Wrong user name or password" && Shows("USER NAME"));
		Assert.False(GCUserDetails.GetInstance().isLoggedIn);
		Click(914, 736); // reset password
		Fill(920, 445, "bob@example.org");
		Click(921, 574);
		Reply(() => GCManager.errorMsg == "No account with that e-mail" && GCManager.resetAPIDone);
		Wait(0.1f);
		Assert.True(Shows("Forgot your password?"));
		Fill(920, 445, "ann@example.org");
		Click(921, 574);
		Reply(() => GCManager.errorMsg.StartsWith("Sent") && Shows("USER NAME"));
		Assert.True(Shows("<Ann>"));
	}

	[Fact]
	public void AReturningPlayerIsAskedToLogInWithTheStoredName()
	{
		PlayerPrefs.SetString("GC_Server", "http://127.0.0.1:" + server.Port);
		GCManager.MakeCall(GCManager.APICall.RegisterUser, "ann@example.org", "Ann", "secret", "secret");
		Reply(() => GCManager.registerAPIDone);
		PlayerPrefs.SetString("User_Name", "Ann"); // as an earlier login left it
		Application.LoadLevel(Scenes.Menu);
		Wait(0.1f);
		Assert.True(Shows("USER NAME") && Shows("<Ann>"));
		Fill(920, 445, "wrong");
		Click(1086, 580);
		Reply(() => GCManager.errorMsg == "Wrong user name or password" && !GCManager.loading);
		Fill(920, 445, "\b\b\b\b\bsecret");
		Click(1086, 580);
		Reply(() => GCManager.gameList.Count == 5 && Shows("GC: 0"));
		Assert.True(GCUserDetails.GetInstance().isLoggedIn);
	}

	[Fact]
	public void AnUnreachableServerIsReportedAndLeavesTheFormFree()
	{
		OpenLogin("http://127.0.0.1:" + FreePort());
		Fill(920, 260, "Ann");
		Fill(920, 445, "secret");
		Click(1086, 580);
		Reply(() => GCManager.errorMsg.StartsWith("Could not reach the portal server") && !GCManager.loading);
		Assert.False(GCUserDetails.GetInstance().isLoggedIn);
		Click(719, 586); // the register button answers again
		Assert.True(Shows("E-MAIL"));
	}
}
