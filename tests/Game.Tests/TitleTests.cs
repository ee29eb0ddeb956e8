/*
 * Exercises the title scene. It covers the analytics sent on start, the video preload over HTTP,
 * the play, skip and go-to-game paths, and button rollover and bounce. The base constructor points
 * HttpClient at a closed local port, so downloads fail. VideoServer instead installs a local
 * listener as the proxy; it sends headers and half the body, then waits on mRelease. Releasing
 * that semaphore lets that download and all later ones finish, and Dispose releases it and stops
 * the listener after each test.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// Jobs 1-4: the title scene.
public class TitleTests : SceneTest, IDisposable
{
	/// <summary>
	/// Port 0 lets the system choose a free port, which is read back from LocalEndpoint after
	/// Start.
	/// </summary>
	readonly TcpListener mServer = new TcpListener(IPAddress.Loopback, 0);
	/// <summary>
	/// The semaphore starts at zero, so each served response stops after its first half until a
	/// test or Dispose releases it.
	/// </summary>
	readonly SemaphoreSlim mRelease = new SemaphoreSlim(0);

	/// <summary>A local proxy that serves the video's first half, and the rest once released.</summary>
	void VideoServer()
	{
		mServer.Start();
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)mServer.LocalEndpoint).Port);
		// Accepts clients forever in the background. Because serve is async void, each connection
		// runs without being awaited.
		Task.Run(async () =>
		{
			while (true) serve(await mServer.AcceptTcpClientAsync());
		});
	}

	async void serve(TcpClient client)
	{
		using (client)
		{
			NetworkStream stream = client.GetStream();
			byte[] buffer = new byte[4096];
			string request = "";
			int n = 1;
			while (n > 0 && !request.Contains("\r\n\r\n")) request += Encoding.ASCII.GetString(buffer, 0, n = await stream.ReadAsync(buffer, 0, buffer.Length));
			// The header promises 100 bytes, so the client keeps waiting while only 50 have
			// arrived.
			byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 100\r\nConnection: close\r\n\r\n");
			await stream.WriteAsync(head, 0, head.Length);
			await stream.WriteAsync(new byte[50], 0, 50);
			await mRelease.WaitAsync();
			// Releasing right after the wait passes the permit on, so one release unblocks every
			// waiting and later connection.
			mRelease.Release();
			await stream.WriteAsync(new byte[50], 0, 50);
		}
	}

	public void Dispose() { mRelease.Release(); mServer.Stop(); }

	Animator Menu { get { return Get<Animator>("MenuUI"); } }

	[Fact]
	public void TitleStartTracksTheScreenAndFailsThePreloadWithoutAServer()
	{
		// Muting effects first shows that loading the title resets both mute flags to off.
		SoundController.IsMuteSfx = true;
		Load(0);
		Run("frames 1");
		Assert.Equal(new[] {
			"page: ga('send', 'event', 'Revenge Ride - Loading', 'Initial Load - Complete', 'Initial Load - Complete', 0)",
			"AnalyticsManager.LogScreen() :: Title",
			"page: ga('send', 'event', 'Revenge Ride - Navigation', 'Title - Start', 'Title - Start', 0)",
			"page: ga('send', 'event', 'Revenge Ride - Loading', 'Video Load - Started', 'Video Load - Started', 0)" }, Out.GetRange(0, 4));
		Assert.False(SoundController.IsMuteSfx);
		Assert.False(SoundController.IsMuteMusic);
		// With the proxy on a closed port, the preload fails and is logged as an error. The video
		// is marked completed but not loaded.
		FramesUntil(10, () => Menu.GetBool("HasCompletedVideo"));
		Assert.True(Printed("'Video Load - Error'"));
		Assert.False(Menu.GetBool("VideoLoaded"));
	}

	[Fact]
	public void PlayWaitsForThePreloadThenPlaysTheVideoAndGoesToTheGame()
	{
		VideoServer();
		Load(0);
		// Clicking play before the preload ends sets ReadyToPlay and stops the title music. With
		// half the data in, the fill reaches scale 2 while playback has not begun.
		Run("frames 1", "click PlayButton");
		Assert.True(Printed("sound: UI_ButtonPlay volume 1 pitch 1"));
		Assert.True(Menu.GetBool("ReadyToPlay"));
		Assert.False(Get<AudioSource>("TitleMenu").isPlaying);
		Transform fill = Find("Fill").transform;
		FramesUntil(10, () => fill.localScale.x > 1.9f);
		Assert.Equal(2f, fill.localScale.x, 2);
		Assert.False(Printed("Play Begin"));

		// Releasing the second half completes the load, which then begins play by itself because
		// play was already requested.
		mRelease.Release();
		FramesUntil(10, () => Printed("'Title - Video - Play Begin'"));
		Assert.True(Menu.GetBool("VideoLoaded"));
		Assert.True(Printed("'Video Load - Complete'"));
		Run("send MenuUI StartPlayingVideo");
		GameObject display = Find("VideoDisplay");
		Assert.Equal(1, Count("TitleMenuManager.StartPlayingVideo()"));
		Assert.Equal(1, Count("sound: intro_clip_with-fades"));
		// Two frames after starting, the video reports completion and hides its display.
		Run("frames 2");
		Assert.True(Printed("'Title - Video - Play Complete'"));
		Assert.True(Menu.GetBool("HasCompletedVideo"));
		Assert.False(display.activeSelf);

		Run("send MenuUI HideSelf");
		// HideSelf removes the menu object, while the title music object remains.
		Assert.False(GameObject.Find("MenuUI"));
		Assert.True(GameObject.Find("TitleMenu"));
	}

	[Fact]
	public void PreloadDoneBeforePlayStartsPlayAtOnce()
	{
		VideoServer();
		// Released in advance, the download finishes without pausing, so a later click on play
		// starts the video at once.
		mRelease.Release();
		Load(0);
		FramesUntil(10, () => Menu.GetBool("VideoLoaded"));
		Assert.False(Printed("Play Begin"));
		Run("click PlayButton");
		Assert.True(Printed("'Title - Video - Play Begin'"));
	}

	[Fact]
	public void GotoGameLoadsTheGame()
	{
		Load(0);
		Run("frames 1", "send MenuUI GotoGame");
		Assert.True(Printed("level 1"));
		Assert.True(GameObject.Find("GameManager"));
	}

	[Fact]
	public void SkipWhileLoadingAbortsTheLoad()
	{
		VideoServer();
		Load(0);
		// Skipping during the preload logs both a load skip and a preload skip, and marks the
		// video completed.
		Run("frames 1", "click PlayButton", "click SkipButton");
		Assert.True(Printed("'Video Load - Skip'"));
		Assert.True(Printed("'Title - Video - Skip Preload'"));
		Assert.True(Menu.GetBool("HasCompletedVideo"));
	}

	[Fact]
	public void SkipWhilePlayingStopsTheVideoAndItsSound()
	{
		VideoServer();
		mRelease.Release();
		Load(0);
		FramesUntil(10, () => Menu.GetBool("VideoLoaded"));
		Run("click PlayButton", "send MenuUI StartPlayingVideo");
		GameObject display = Find("VideoDisplay");
		Run("click SkipButton");
		Assert.True(Printed("'Title - Video - Skip Play'"));
		Assert.False(display.activeSelf);
		Assert.False(display.audio.isPlaying);
		Assert.True(Menu.GetBool("HasCompletedVideo"));
	}

	[Fact]
	public void ButtonsRollOverAndBounceOnTap()
	{
		Load(0);
		Run("frames 1", "point PlayButton");
		GameObject play = Find("PlayButton");
		Assert.Equal("PlayRollover", play.GetComponent<SpriteRenderer>().sprite.name);
		// Hovering swaps to the rollover sprite at scale 1.07, and pointing away restores both.
		Assert.Equal(1.07f, play.transform.localScale.x, 3);
		Run("point 0 5");
		Assert.Equal("Play", play.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal(1f, play.transform.localScale.x, 3);

		// A tap bounces the skip button to 1.15 within six frames and back to 1 after seven more.
		// The click also logs a play skip.
		Run("click SkipButton", "frames 6");
		Transform skip = Find("SkipButton").transform;
		Assert.Equal(1.15f, skip.localScale.x, 3);
		Run("frames 7");
		Assert.Equal(1f, skip.localScale.x, 3);
		Assert.True(Printed("'Title - Video - Skip Play'"));
	}
}
