/*
 * Measures frame pacing and reports it over a TCP connection and to an optional label. The
 * constructor publishes the instance through Instance, which the nested detector component uses to
 * stamp updateStartTicks in its own Update. Each Update counts frames and dropped frames against
 * the target frame rate and feeds a 100-slot ring of per-frame rates. It then starts a coroutine
 * that runs after rendering, works out the free time left in the frame budget and logs all the
 * figures.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Text;

public class ProfilerStats : MonoBehaviour
{
	private bool isProfiling;
	private long _lastFrameRenderingEndTicks;
	private float _lastFrameRenderingEndTime;
	private int _todayFrameDroppedCount;
	private int _todayDoubleFrameDroppedCount;
	private int _todayFrameCount;
	public long updateStartTicks;
	private float _averageFreeTimeBetweenFrames;
	private float[] _last100UpdatePerSecond = new float[100];
	private int _last100UpdateCurrentIndex;
	private float _last100UpdateTotalUPS;
	private float _sessionStartTime;
	private Socket _connection = null;
	private static bool _remoteLogsActive = true;
	[SerializeField] private UILabel _label = null;
	private static bool _onScreenLog = false;
	private string _onScreenLogContent;

	public static ProfilerStats Instance
	{
		get;
		private set;
	}

    public ProfilerStats()
    {
		Instance = this;
    }
    
    public void Start()
    {
		if (_remoteLogsActive)
		{
			// The first resolved address of the configured host is used. Because the flag is
			// static, a failed connect turns off remote logging for every instance.
			IPAddress[] ips = System.Net.Dns.GetHostAddresses(BuildInfo.Current.profilerHost);
			IPEndPoint remoteEP = new IPEndPoint(ips[0], BuildInfo.Current.profilerPort);
			
			_connection = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			try
			{
				_connection.Connect(remoteEP);
			}
			catch (SocketException)
			{
				_connection.Close();
				_connection = null;
				_remoteLogsActive = false;
			}
		}
		
		if (_label == null)
		{
			_onScreenLog = false;
		}
		
		// Adds the component that records when each frame's updates begin; waitEndOfFrame measures
		// from that point.
		gameObject.AddComponent<ProfilerUpdateStartDetector>();
		startProfiling();
	}
	
	public void startProfiling()
	{
		isProfiling = true;
		_lastFrameRenderingEndTicks = System.DateTime.Now.Ticks;
		Application.runInBackground = true;
		_todayFrameCount = 0;
		_todayFrameDroppedCount = 0;
		_todayDoubleFrameDroppedCount = 0;
		_sessionStartTime = Time.time;
	}
	
	public void stopProfiling()
	{
		isProfiling = false;
	}
	
	public void Update()
	{
		if (!isProfiling)
		{
			return;
		}
		
		
		long curFrameRenderingEndTicks = System.DateTime.Now.Ticks;
		// DateTime ticks are 100 ns, so dividing by 10000 gives milliseconds and dividing by 1000
		// more gives seconds.
		double frameLengthS = (curFrameRenderingEndTicks - _lastFrameRenderingEndTicks) / 10000.0 / 1000.0;
		
		
		_todayFrameCount++;
		// A frame counts as dropped when it lasts longer than 1.25 frame periods. At 60 fps that
		// is about 20.8 ms, and a frame over about 41.7 ms also counts as a double drop.
		if (frameLengthS > (1f/Application.targetFrameRate) * 1.25f)
		{
			_todayFrameDroppedCount++;
			if (frameLengthS > (2f/Application.targetFrameRate) * 1.25f)
			{
				_todayDoubleFrameDroppedCount++;
			}
		}
		
		
		_lastFrameRenderingEndTicks = curFrameRenderingEndTicks;
		_lastFrameRenderingEndTime = Time.time;
		
		
		// The slot's old value is subtracted from the running total before the new rate replaces
		// it, so the total stays equal to the ring's sum. A zero-length frame keeps the slot's old
		// value.
		_last100UpdateTotalUPS -= _last100UpdatePerSecond[_last100UpdateCurrentIndex];
		if (frameLengthS != 0)
		{
			_last100UpdatePerSecond[_last100UpdateCurrentIndex] = (float)(1 / frameLengthS);	
		}
		_last100UpdateTotalUPS += _last100UpdatePerSecond[_last100UpdateCurrentIndex];
		_last100UpdateCurrentIndex = (_last100UpdateCurrentIndex + 1) % _last100UpdatePerSecond.Length;
		
		
		StartCoroutine(waitEndOfFrame());
	}
	
	private IEnumerator waitEndOfFrame()
	{
		yield return new WaitForEndOfFrame();
		long renderingEndTime = System.DateTime.Now.Ticks;
		double updateLengthS = (renderingEndTime - updateStartTicks) / 10000.0 / 1000.0;
		
		// Free time is the frame period minus the time from the detector's update start to the end
		// of rendering.
		_averageFreeTimeBetweenFrames = (float) ((1f / Application.targetFrameRate) - updateLengthS);
		log();
	}
	
	public void log()
	{
		_onScreenLogContent = string.Empty;
		
		log("Target FPS : " + Application.targetFrameRate);
		log("Frame dropped : " + _todayFrameDroppedCount + " / " + _todayFrameCount + "(" + ((int)(_todayFrameDroppedCount*100f/_todayFrameCount)) + "%)");
		log("Double Frame dropped : " + _todayDoubleFrameDroppedCount + " / " + _todayFrameDroppedCount + "(" + ((int)(_todayDoubleFrameDroppedCount*100f/_todayFrameDroppedCount)) + "%)");
		log("Free time : " + _averageFreeTimeBetweenFrames * 1000 + "ms");
		// The sum is divided by 100 from the start, so during the first 100 frames the empty slots
		// pull the figure down.
		log("Average fps (100 frames) : " + ( _last100UpdateTotalUPS / 100 ));
		log("Average fps (session) : " + (_todayFrameCount / (_lastFrameRenderingEndTime - _sessionStartTime)));
		
		present();
	}
	
	private void present()
	{
		if (_onScreenLog)
		{
			_label.text = _onScreenLogContent;
		}
	}
	
	private void log(string s)
	{
		if (_remoteLogsActive)
		{
			_connection.Send( Encoding.UTF8.GetBytes( s + "\n") );
		}
		
		if (_onScreenLog)
		{
			_onScreenLogContent = _onScreenLogContent + s + "\n";
		}
	}

	
	public class ProfilerUpdateStartDetector : MonoBehaviour
	{
		public void Update()
		{
			ProfilerStats.Instance.updateStartTicks = System.DateTime.Now.Ticks;
		}
	}
}
