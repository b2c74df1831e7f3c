/*
 * Tests the smaller parts on their own, mostly after a Menus launch so the managers exist.
 * SoundManager's queue is driven directly, and PhpHelper runs against a one-shot local
 * HttpListener server. Other tests cover language switching, button components, viewport and layer
 * reference bookkeeping, tweens and the screen-ratio layouts. Network tests advance the engine
 * frame by frame while the server answers on a background task.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// Sound, server request, language choice, the project's UI parts, screen ratio.
public class PartsTests
{
	/// <summary>
	/// Launches past Welcome to mode selection.
	/// </summary>
	static Session Menus() { return new Session(null, x => PlayerPrefs.SetInt("First Launch", 1)); }

	/// <summary>
	/// Loads a clip from the Resources Sounds folder.
	/// </summary>
	static AudioClip Clip(string name) { return Resources.Load("Sounds/" + name, typeof(AudioClip)) as AudioClip; }

	[Fact]
	public void SoundManagerPlaysItsSamplesInTurnWithAPauseStopsPlaysOneAndMutes()
	{
		Session s = Menus();
		s.Do("wait 2");
		SoundManager sm = SoundManager.instance;
		sm.samples = new List<AudioClip> { Clip("un"), Clip("deux") };
		sm.PlaySounds();
		// The first sample prints at once.
		Assert.Equal("sound: Sounds/un\n", s.Printed());
		Assert.Equal(string.Empty, s.Do("wait 1.4"));
		// The next sample follows after a pause: nothing within 1.4 s, then printed by 1.6 s.
		Assert.Equal("sound: Sounds/deux\n", s.Do("wait 0.2"));
		s.Do("wait 1.5");
		sm.PlaySounds();
		sm.StopSounds();
		Assert.False(sm.playing);
		// Stopping clears playing, but the first sample has already started; nothing follows it.
		Assert.Equal("sound: Sounds/un\n", s.Do("wait 3"));
		sm.PlaySoundAt(1);
		// Index 1 plays the second sample; index 2 is past the end of the two-sample list and
		// prints nothing.
		sm.PlaySoundAt(2);
		Assert.Equal("sound: Sounds/deux\n", s.Printed());
		sm.Mute = true;
		sm.PlaySounds();
		Assert.Equal(string.Empty, s.Do("wait 2"));
		sm.Mute = false;
		// With sound back on, key A plays one short sound and key Z plays two long ones in turn.
		Assert.Equal("sound: Sounds/court\n", s.Do("key A"));
		Assert.StartsWith("sound: Sounds/long_1\nsound: Sounds/long_2\n", s.Do("wait 2; key Z; wait 3"));
	}

	// A small server on this machine that answers one request with the reply given, and keeps the form it got.
	class Server
	{
		/// <summary>
		/// Serves one request only, then stops.
		/// </summary>
		readonly HttpListener listener = new HttpListener();
		public readonly string url;
		/// <summary>
		/// Filled by the background task once the request arrives; read only after the helper's
		/// callback has fired.
		/// </summary>
		public Dictionary<string, string> form;

		public Server(int status, string reply)
		{
			// Port 0 lets the system pick a free port, which is released and then handed to
			// HttpListener.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			url = "http://127.0.0.1:" + port + "/request.php";
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			Task.Run(() =>
			{
				HttpListenerContext context = listener.GetContext();
				string body = new StreamReader(context.Request.InputStream).ReadToEnd();
				// Splits the url-encoded body into name and value pairs; every pair must contain
				// '='.
				form = body.Split('&').Select(p => p.Split('=')).ToDictionary(p => WebUtility.UrlDecode(p[0]), p => WebUtility.UrlDecode(p[1]));
				byte[] answer = Encoding.UTF8.GetBytes(reply);
				context.Response.StatusCode = status;
				context.Response.OutputStream.Write(answer, 0, answer.Length);
				context.Response.Close();
				listener.Stop();
			});
		}
	}

	/// <summary>
	/// Registers a scene whose setup creates a PhpHelper with the server url, one login field and
	/// callbacks that record the outcome. Loading that scene additively runs the request.
	/// </summary>
	static PhpHelper Request(Server server, List<string> calls)
	{
		PhpHelper php = null;
		Engine.RegisterScene("Request", () =>
		{
			php = new GameObject("PhpHelper").AddComponent<PhpHelper>();
			php.url = server.url;
			php.arguments.Add("login", "lea");
			php.onRequestComplete = p => calls.Add("complete");
			php.onRequestFail = p => calls.Add("fail: " + p.error);
		});
		Application.LoadLevelAdditive("Request");
		// Up to 500 frames with a 10 ms sleep each, so the server thread can answer before a
		// callback fires.
		for (int i = 0; i < 500 && calls.Count == 0; i++)
		{
			Engine.Frame(0.02f);
			System.Threading.Thread.Sleep(10);
		}
		// One more frame lets the helper finish after its callback, which removes it from the
		// scene.
		Engine.Frame(0.02f);
		return php;
	}

	[Fact]
	public void ServerRequestPostsEncodedFieldsWithAChecksumAndDecodesTheReply()
	{
		Session s = Menus();
		Server server = new Server(200, CryptoHelper.EncodeString("{\"data\":{\"score\":7,\"names\":[\"a\",\"b\"]}}"));
		List<string> calls = new List<string>();
		PhpHelper php = Request(server, calls);
		Assert.Equal(new[] { "complete" }, calls);
		Dictionary<string, object> data = (Dictionary<string, object>)php.jsonOutput;
		// Decoded JSON gives numbers as long and arrays as List<object>.
		Assert.Equal(7L, data["score"]);
		Assert.Equal(new List<object> { "a", "b" }, data["names"]);
		// The helper object is gone after completing.
		Assert.False(php);

		// Every field except checksum arrives encoded and decodes back to its value.
		Dictionary<string, string> plain = server.form.Where(f => f.Key != "checksum").ToDictionary(f => f.Key, f => CryptoHelper.DecodeString(f.Value));
		Assert.Equal("lea", plain["login"]);
		Assert.Equal("1", plain["version"]);
		Assert.Equal("1", plain["disable_error_reporting"]);
		Assert.True(long.Parse(plain["timestamp"]) > 0);
		// The checksum is the MD5 of the decoded values in order: login, version,
		// disable_error_reporting, timestamp.
		Assert.Equal(CryptoHelper.ComputeMD5("lea" + "1" + "1" + plain["timestamp"]), server.form["checksum"]);
	}

	[Fact]
	public void ServerRequestFailsWithTheServersErrorOrTheHttpError()
	{
		Session s = Menus();
		List<string> calls = new List<string>();
		Request(new Server(200, CryptoHelper.EncodeString("{\"error\":\"unknown login\"}")), calls);
		// A reply carrying an error field calls the fail callback with that message.
		Assert.Equal(new[] { "fail: unknown login" }, calls);

		calls.Clear();
		PhpHelper php = Request(new Server(500, "oops"), calls);
		// An HTTP 500 fails with the status line; the raw body is not decoded.
		Assert.Equal(new[] { "fail: 500 Internal Server Error" }, calls);
		Assert.False(php);
	}

	[Fact]
	public void LanguageChoiceFromThePopupListSetsTheCurrentLanguage()
	{
		// The file is placed under Resources next to the binaries so Resources.Load finds it, and
		// the finally block deletes it.
		string file = Path.Combine(AppContext.BaseDirectory, "Resources", "English.txt");
		File.WriteAllText(file, "WELL_DONE = Well done!\n");
		try
		{
			Session s = Menus();
			// Keeps the existing first language and adds English.
			Localization.instance.languages = new[] { Localization.instance.languages[0], Resources.Load("English") as TextAsset };
			UIPopupList list = new GameObject("Languages").AddComponent<LanguageSelection>().GetComponent<UIPopupList>();
			s.Do("wait 0.1");
			// After a frame, the popup lists the language names and selects the current one.
			Assert.Equal(new[] { "French", "English" }, list.items);
			Assert.Equal("French", list.selection);
			list.selection = "English";
			// Choosing an item in the popup switches the current language.
			Assert.Equal("English", Localization.instance.currentLanguage);
		}
		finally { File.Delete(file); }
	}

	[Fact]
	public void ButtonsGreyOutWhenDisabledActivateTargetsAndAnswerTheirKey()
	{
		// Launches without First Launch, so Welcome is open for the key binding below.
		Session s = new Session();
		GameObject go = new GameObject("Button");
		go.AddComponent<BoxCollider>();
		UISprite sprite = go.AddComponent<UISprite>();
		sprite.color = Color.white;
		UIButton button = go.AddComponent<UIButton>();
		s.Do("wait 0.1");
		button.isEnabled = false;
		s.Do("wait 0.5");
		Assert.False(go.GetComponent<BoxCollider>().enabled);
		// A disabled button turns off its collider and greys its sprite, so clicks fail.
		// Re-enabling restores the starting white.
		Assert.Equal(Color.grey, sprite.color);
		Assert.False(s.host.Click("Button"));
		button.isEnabled = true;
		s.Do("wait 0.5");
		Assert.Equal(Color.white, sprite.color);

		GameObject target = new GameObject("Target");
		go.AddComponent<UIButtonActivate>().target = target;
		go.GetComponent<UIButtonActivate>().state = false;
		// With state false, clicking deactivates the target.
		Assert.True(s.host.Click("Button"));
		Assert.False(target.activeSelf);

		Session.Find("GotoSelectMode").AddComponent<UIButtonKeyBinding>().keyCode = KeyCode.Return;
		// The bound Return key acts as a click on Welcome's button.
		s.Do("key Return; wait 2");
		Assert.Equal("SelectMode", s.Top);
	}

	[Fact]
	public void ViewportCameraFollowsItsCornersAndFastGuiOutputKeepsLayerReferences()
	{
		Session s = Menus();
		Camera source = new GameObject("Source").AddComponent<Camera>();
		source.orthographicSize = 512f;
		GameObject viewport = new GameObject("Viewport");
		UIViewport ui = viewport.AddComponent<UIViewport>();
		ui.sourceCamera = source;
		ui.topLeft = new GameObject("TopLeft").transform;
		ui.bottomRight = new GameObject("BottomRight").transform;
		ui.topLeft.position = new Vector3(-307.2f, 307.2f, 0f);
		// The source camera sees 1024 units vertically, twice 512. The corners span 409.6 units,
		// giving a height of 0.4. The bottom at -102.4 sits 409.6 above -512, giving y 0.4. The
		// expected x of 0.1 and width of 0.4 fit a source view 768 units wide.
		ui.bottomRight.position = new Vector3(0f, -102.4f, 0f);
		s.Do("wait 0.1");
		Rect rect = viewport.GetComponent<Camera>().rect;
		Assert.Equal(0.1f, rect.x, 3);
		Assert.Equal(0.4f, rect.y, 3);
		Assert.Equal(0.4f, rect.width, 3);
		Assert.Equal(0.4f, rect.height, 3);
		Assert.Equal(0.4f, viewport.GetComponent<Camera>().orthographicSize, 3);

		FastGUIOutput output = new GameObject("FastGUI").AddComponent<FastGUIOutput>();
		GameObject a = new GameObject("A"), b = new GameObject("B");
		output.AddReference(3, a);
		output.AddReference(5, b);
		output.AddReference(7, new GameObject("C"));
		Assert.Same(b, output.ObjectReferencedByLayer(5));
		// Removing layer 3 drops it from the references.
		output.RemoveReference(3);
		Assert.False(output.HasLayer(3));
		UnityEngine.Object.Destroy(b);
		// The wait lets Destroy take effect, so CleanReferences drops the entry whose object is
		// gone and leaves only layer 7.
		s.Do("wait 0.1");
		output.CleanReferences();
		Assert.Equal(new[] { 7 }, output.layerIds);
		Assert.Null(output.ObjectReferencedByLayer(5));
	}

	[Fact]
	public void NumericLabelAndRedCardTweensRunFromWhereTheyAre()
	{
		Session s = Menus();
		GameObject score = new GameObject("Count");
		score.AddComponent<AudioSource>().clip = Clip("score");
		score.AddComponent<UILabel>().text = "3/10";
		// Counts from 3 up to 7 in one second, keeping the "/10" suffix.
		TweenNumericLabel.Begin(score, 1f, 7);
		string ticks = s.Do("wait 1.1");
		Assert.Equal("7/10", score.GetComponent<UILabel>().text);
		// Four steps (4, 5, 6, 7) each play the clip once.
		Assert.Equal(4, ticks.Split('\n').Count(l => l == "sound: Sounds/score"));

		GameObject card = new GameObject("Card");
		card.transform.localPosition = new Vector3(10f, 20f, 0f);
		RedCardTween tween = card.AddComponent<RedCardTween>();
		tween.fromScale = tween.toScale = Vector3.one;
		// Moves from the card's current position (10, 20) toward (110, 20) over half a second.
		RedCardTween.Begin(card, 0.5f, new Vector3(110f, 20f, 0f));
		s.Do("wait 0.25");
		// Halfway through, x lies between 40 and 80; a straight line would give 60.
		Assert.InRange(card.transform.localPosition.x, 40f, 80f);
		s.Do("wait 0.5");
		Assert.Equal(new Vector3(110f, 20f, 0f), card.transform.localPosition);
		// A zero duration moves the card at once, without waiting for a frame.
		RedCardTween.Begin(card, 0f, new Vector3(0f, 0f, 0f));
		Assert.Equal(Vector3.zero, card.transform.localPosition);
	}

	[Fact]
	public void ScreenRatioChoosesThePhoneOrTheTabletLayout()
	{
		// Screen size is shared by every test, so the finally block restores it.
		int width = Screen.width, height = Screen.height;
		try
		{
			// 640 by 1136 selects the phone layout object.
			Screen.width = 640;
			Screen.height = 1136;
			Menus();
			Assert.True(Session.Find("iPhone5"));
			Assert.False(Session.Find("iPad"));
			// 768 by 1024 selects the tablet layout object.
			Screen.width = 768;
			Screen.height = 1024;
			Menus();
			Assert.False(Session.Find("iPhone5"));
			Assert.True(Session.Find("iPad"));
			// 640 by 960 matches neither layout.
			Screen.width = 640;
			Screen.height = 960;
			Menus();
			Assert.False(Session.Find("iPhone5") || Session.Find("iPad"));
		}
		finally { Screen.width = width; Screen.height = height; }
	}
}
