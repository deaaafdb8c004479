/*
 * Tracks whether the server host can be reached and exposes the result through static members that
 * other code reads before uploading. Awake stores the instance and starts a coroutine that runs
 * every 2.5 seconds. With a network connection it pings the resolved host, synchronously on the
 * first check and asynchronously afterwards, with at most one ping outstanding; with no connection
 * it records a failure. Two DNS socket errors switch on forced offline mode for 900 seconds,
 * during which IsServerReachable reports false and no pings are sent. Success and failure counts
 * and the total ping time feed AverageTime.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Net;
using System.Net.Sockets;
using UserInterface.System;
using Object = UnityEngine.Object;

/// <summary>
/// Server reachability class.
/// </summary>
	public class Reachability : MonoBehaviour
	{
        /// <summary>
        /// The length of time in seconds offline mode should remain
        /// </summary>
	    private const float _FORCE_OFFLINE_INTERVAL = 900;

        /// <summary>
        /// Google.com host name to be used to check if the server can be reached
        /// </summary>
        private const string _SERVER_HOST_NAME = "google.com";

        /// <summary>
        /// time out constant from the ping reply from response
        /// </summary>
		private const float _TIME_OUT = 2f;

        /// <summary>
        /// Pinging interval in seconds
        /// </summary>
		private const float _PING_INTERVAL = 2.5f;

		/// <summary>
		/// Assigned in Awake. ForcedOfflineMode reads through it, so the static checks need an
		/// instance that has already awoken.
		/// </summary>
		private static Reachability _instance;

		[SerializeField]
		private bool _debugMode;

		[SerializeField]
		private bool _offlineMode;

	    /// <summary>
	    /// True until the first ping or a NotReachable pass; while true, the next check uses the
	    /// synchronous ping.
	    /// </summary>
	    private static bool _initialServerCheck = true;

	    /// <summary>
	    /// Set before an async ping starts and cleared in its callback, so a new ping waits until
	    /// the previous one has answered.
	    /// </summary>
	    private static bool _pingInProgress = false;

		private static bool _isServerReachable;

	    private static int _successChecks;

	    private static int _failChecks;

	    public static int totalChecks = 0;

		private static float _totalTime;

	    private static DateTime _offlineModeStart = DateTime.MinValue;

        /// <summary>
        /// Gets a value indicating whether this device can reach the server.
        /// </summary>
        /// <value><c>true</c> if this instance is server reachable; otherwise, <c>false</c>.</value>
        public static bool IsServerReachable { get {
                // Forced offline mode overrides the last ping result.
                if (IsOfflineMode()) return false;
                return _isServerReachable;
            }
            private set {
                _isServerReachable = value;
            }
        }

	    public static int SuccessChecks {
	        get {
	            return _successChecks;
	        }
	        private set {
                // Because the count is kept in the setter, each SuccessChecks++ or FailChecks++
                // adds one to totalChecks.
                totalChecks++;
	            _successChecks = value;
	        }
	    }

	    public static int FailChecks {
	        get {
	            return _failChecks;
	        }
	        private set {
                totalChecks++;
	            _failChecks = value;
	        }
	    }

	    public static float TotalTime {
	        get {
	            return _totalTime;
	        }
	        set {
	            _totalTime = value; ;
	        }
	    }

	    public static float AverageTime {
	        get {
	            // Checks without a ping add no time, e.g. pings of 0.2 and 0.4 s plus one
	            // NotReachable pass give 0.6 / 3 = 0.2 s.
	            return TotalTime/totalChecks;
	        }
	    }

		public static bool ForcedOfflineMode {
			get {
				return _instance._offlineMode;
			}
			private set {
				_instance._offlineMode = value;
			}
		}

        private string _serverIpAddress;

        private float _startTime;

        private IPing _ping;

		/// <summary>
		/// Counts DNS socket errors and is reset to zero after every second one.
		/// </summary>
		private static int _frameLocks;

        private IPing Ping {
            get {
                if (_ping == null) {
                    _ping = UnityPing.Spawn();
                }
                return _ping;
            }
        }

		void Awake() {
			_instance = this;
            StartCoroutine(StartPing());
		}

		IEnumerator StartPing() {
			while(true) {
				switch (Application.internetReachability) {
				    case NetworkReachability.ReachableViaLocalAreaNetwork:
				    case NetworkReachability.ReachableViaCarrierDataNetwork:
						if (!IsOfflineMode()) {
						    // Only the first check while online blocks on a ping; later passes
						    // skip the ping if one is still running.
						    if (_initialServerCheck) {
						        InitialPing();
						    }
                            else if(!_pingInProgress)  {
                                PingServer();
                            }
						}
                        break;
				    case NetworkReachability.NotReachable:
					    // Clearing the flag here means that if the connection returns later, it is
					    // checked with the asynchronous ping.
					    _initialServerCheck = false;
						IsServerReachable = false;
					    FailChecks++;
						if(_debugMode || Log.Validate(Log.Type.Server, Log.Verbosity.Warning))
                            Debug.LogWarning("Reachability : Server Not Reachable");
						break;
				}
				yield return new WaitForSeconds(_PING_INTERVAL);
			}
		}

        public void GetHostEntry() {
            // The address is resolved once and reused for all later pings.
            if (!String.IsNullOrEmpty(_serverIpAddress)) {
                return;
            }
            try {
                _serverIpAddress = Dns.GetHostEntry(_SERVER_HOST_NAME).AddressList[0].ToString();
            }
            catch (SocketException exception) {
                if (_debugMode || Log.Validate(Log.Type.Server, Log.Verbosity.Error)) {
                    Debug.LogWarning("Reachability : Exception: " + exception);
                }
                // A socket error leaves the reachability flag unchanged; the second such error
                // starts forced offline mode.
                FrameDelocker();
            }
            catch (Exception exception) {
                if (_debugMode || Log.Validate(Log.Type.Server, Log.Verbosity.Error)) {
                    Debug.LogWarning("Reachability : Exception: " + exception);
                }
                IsServerReachable = false;
                _pingInProgress = false;
                FailChecks++;
            }
            // This also runs after either catch, assigning whatever address is currently held.
            Ping.PingAddress = _serverIpAddress;
        }

		private void InitialPing() {
            if (String.IsNullOrEmpty(_serverIpAddress)) GetHostEntry();
            float startTime = Time.realtimeSinceStartup;
            // Uses the 2-second timeout, and the bool result is read directly in this call.
            if (Ping.PingSync(_TIME_OUT))
            {
                IsServerReachable = true;
                SuccessChecks++;
            }
            else
            {
                IsServerReachable = false;
                FailChecks++;
            }
            // realtimeSinceStartup is unaffected by Time.timeScale, so the measured time is
            // wall-clock time.
            var pingTime = Time.realtimeSinceStartup - startTime;
            _initialServerCheck = false;
            TotalTime += pingTime;
            
            LogTime(pingTime);
		}

        private void LogTime(float pingTime)
        {
            if (_debugMode)
                Debug.Log(
                    String.Format("Reachability : {0} - [Time : {1}] - [Average : {2}]",
                        IsServerReachable ? "Server Is Reachable" : "Server Not Reachable", pingTime, AverageTime));
        }

	    private void PingServer() {
            if (String.IsNullOrEmpty(_serverIpAddress)) GetHostEntry();

            float startTime = Time.realtimeSinceStartup;
		    _pingInProgress = true;
            Ping.PingAsync(_TIME_OUT, delegate (bool succeeded) {
                if (succeeded) {
                    IsServerReachable = true;
                    SuccessChecks++;
                }
                else {
                    IsServerReachable = false;
                    FailChecks++;
                }
		        float pingTime = Time.realtimeSinceStartup - startTime;
				TotalTime += pingTime;
		        LogTime(pingTime);
		        _pingInProgress = false;
            });
        }

	    private static void FrameDelocker() {
	        _frameLocks++;

	        if (_frameLocks >= 2) {
				TempOfflineMode();
	            _frameLocks = 0;
	        }
	    }

	    private static bool IsOfflineMode() {
	        if (ForcedOfflineMode) {
	            if (_instance._debugMode || Log.Validate(Log.Type.Server, Log.Verbosity.Info)) {
	                Debug.Log("Reachability : IsOfflineMode()");
	            }

	            TimeSpan forcedInterval = TimeSpan.FromSeconds(_FORCE_OFFLINE_INTERVAL);
	            // With the 900-second interval, a check 901 s after the start clears the mode and
	            // reports online again.
	            if (DateTime.UtcNow - _offlineModeStart > forcedInterval) {
	                ForcedOfflineMode = false;
                    _offlineModeStart = DateTime.MinValue;
	                return false;
	            }
	            return true;
	        }
	        return false;
	    }

	    public static void TempOfflineMode() {
	        if (_instance._debugMode || Log.Validate(Log.Type.Server, Log.Verbosity.Warning)) {
	            Debug.LogWarning("Reachability : ForceOfflineMode()");
	        }
	        // IsOfflineMode measures the 900 seconds from this moment.
	        _offlineModeStart = DateTime.UtcNow;
            ForcedOfflineMode = true;
	    }

	    public static void ShowServerUnavailable() {
	        PopupMachine.Spawn(
	            new GenericTextPopup(I2.Loc.ScriptLocalization.Get("OFFLINE_Title", false), I2.Loc.ScriptLocalization.Get("OFFLINE_Body", false),
	                I2.Loc.ScriptLocalization.Get("OFFLINE_Okay", false), null), false);
	    }

        /// <summary>
        /// This popup differs from ShowServerUnavailable only in its localization keys and in the
        /// final bool passed to Spawn.
        /// </summary>
        public static void ShowStoreOffline() {
            PopupMachine.Spawn(
                new GenericTextPopup(I2.Loc.ScriptLocalization.Get("CONNECTION_Title", false), I2.Loc.ScriptLocalization.Get("CONNECTION_Subtext", false),
                    I2.Loc.ScriptLocalization.Get("CONNECTION_Okay", false), null), true);
        }

	}
