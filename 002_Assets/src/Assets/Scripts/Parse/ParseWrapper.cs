/*
 * Keeps one Parse user session for the game and keeps the local profile in step with it.
 * Initialize picks the Parse credentials for the build. The login coroutines (password, or
 * Facebook when that SDK reports a login) run loadParseLoginInfo and then set the shared static
 * m_user. SaveUser logs in on demand, copies the profile and a UserInfo object built by
 * setUserData onto that user, and saves it, with IsSaving letting only one save run at a time. The
 * score helpers keep per-puzzle daily, weekly, monthly and all-time bests, and getUserInfo merges
 * in server copies. All state is static, and the coroutines poll Parse tasks one frame at a time,
 * so they must run through StartCoroutine.
 */
using System;
using System.Collections;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

using Parse;
using MiniJSON;

public class ParseWrapper {
	/// <summary>
	/// SaveUser only writes while this is true. When it is false, SaveUser also skips the logout it
	/// would otherwise do when saving is not possible.
	/// </summary>
	public static bool CanSave = true;
	/// <summary>
	/// Holds the most recent login task. LogIn and LogInWithFacebook both use it, and LogOut clears
	/// it.
	/// </summary>
	private static Task<ParseUser> m_logInTask = null;

	//PRIVATE MEMBERS
	private static ParseUser m_user = null;
	/// <summary>
	/// Holds the UserInfo object stored under the user's "userInfo" key. loadParseLoginInfo loads
	/// it, getUserInfo may swap it for a newer server row, and setUserData creates it if it is
	/// still null.
	/// </summary>
	private static ParseObject m_user_data = null;

	/// <summary>
	/// getUserInfo sets this to true when it finishes, even if its query failed. Nothing in this
	/// class sets it back to false.
	/// </summary>
	public static bool HasUserInfo;

	/// <summary>
	/// Stays null until a login path completes, and becomes null again after LogOut.
	/// </summary>
	public static ParseUser User {
		get {
			return m_user;
		}
	}

	/// <summary>
	/// Any AppID other than the four listed gets the default credential pair. The keys are written
	/// to the behaviour before its GameObject is activated, so they are already in place when the
	/// component's startup code runs.
	/// </summary>
	public static void Initialize(ParseInitializeBehaviour script) {
		string applicationId = String.Empty;
		string dotnetId = String.Empty;
		if (Main.AppID == "psinttest") {
			applicationId = "PARSE_APPLICATION_ID_PSINTTEST";
			dotnetId ="PARSE_DOTNET_KEY_PSINTTEST";
		} else if (Main.AppID == "psintrelease") {
			applicationId = "PARSE_APPLICATION_ID_PSINTRELEASE";
			dotnetId ="PARSE_DOTNET_KEY_PSINTRELEASE";
		} else if (Main.AppID == "mobiletest") {
			applicationId = "PARSE_APPLICATION_ID_MOBILETEST";
			dotnetId ="PARSE_DOTNET_KEY_MOBILETEST";
		} else if (Main.AppID == "mobile") {
			applicationId = "PARSE_APPLICATION_ID_MOBILE";
			dotnetId ="PARSE_DOTNET_KEY_MOBILE";
		} else {
			applicationId = "PARSE_APPLICATION_ID_DEFAULT";
			dotnetId ="PARSE_DOTNET_KEY_DEFAULT";
		}
		script.applicationID = applicationId;
		script.dotnetKey = dotnetId;
		script.gameObject.SetActive(true);
	}

	/// <summary>
	/// Logs out of the SDK only when there is a current user, but always clears the three cached
	/// statics. The next SaveUser therefore sees m_user as null and logs in again.
	/// </summary>
	public static void LogOut() {
		if(ParseUser.CurrentUser != null) {
			Debug.Log("Logging out current Parse User: " + ParseUser.CurrentUser.Username);
			ParseUser.LogOut();
		}
		m_user = null;
		m_user_data = null;
		m_logInTask = null;
	}

	/// <summary>
	/// Reads the device password from the key file. If the file is missing or empty, it creates 32
	/// bytes from the cryptographic generator and Base64-encodes them. That gives ceil(32/3) = 11
	/// groups of 4, so 44 characters ending in one '='. The value is saved, so later runs on the
	/// device reuse it.
	/// </summary>
	public static string LogInPassword() {
		string path = myProfile.MobileFilePath + "Pendulum.key";
		string password = GCTools.loadFile(path);
		if (String.IsNullOrEmpty(password)) {
			byte[] secret = new byte[32];
			using (RandomNumberGenerator random = RandomNumberGenerator.Create()) {
				random.GetBytes(secret);
			}
			password = Convert.ToBase64String(secret);
			GCTools.saveFile(path, password);
		}
		return password;
	}

	/// <summary>
	/// When offline, this yields once and does nothing. When the Facebook SDK reports a login, it
	/// hands off to LogInWithFacebook and ignores userName and pass.
	/// </summary>
	public static IEnumerator LogIn(string userName, string pass) {
		if (InternetIsAvailable()) {
			// facebook is actually the primary way to log in - we use the this branch!
			if (FB.IsLoggedIn) {
				yield return myLevelManager.instance.StartCoroutine(LogInWithFacebook(FB.UserId, FB.AccessToken, FB.AccessTokenExpiresAt));
			} else {
				Debug.Log("Logging In to Parse: " + userName);
				// A different SDK user is logged out first, so the cached statics never describe
				// another account.
				if(ParseUser.CurrentUser != null && ParseUser.CurrentUser.Username != userName)
				LogOut();
				
				// The task is polled once per frame rather than awaited, so the rest of the
				// coroutine runs on Unity's main thread.
				m_logInTask = ParseUser.LogInAsync(userName, pass);
				while (!m_logInTask.IsCompleted) {
					yield return null;
				}
				// If the login faults, it is retried with the user name as the password. If that
				// retry succeeds, the account's password is set to pass and the save is awaited.
				if (m_logInTask.IsFaulted) {
					m_logInTask = ParseUser.LogInAsync(userName, userName);
					while (!m_logInTask.IsCompleted) {
						yield return null;
					}
					if (!m_logInTask.IsFaulted && m_logInTask.Result != null) {
						m_logInTask.Result.Password = pass;
						Task passwordTask = m_logInTask.Result.SaveAsync();
						while (!passwordTask.IsCompleted) {
							yield return null;
						}
					}
				}
				// This checks whichever login task ran last, so after a retry it is the retry's
				// result. Every fault branch below ends in createParseUser, and the branches
				// differ only in what they log.
				if (m_logInTask.IsFaulted) {
				// If we fail to login, we will create a new user
					ParseException e = m_logInTask.Exception.InnerExceptions[0] as ParseException;

					if (e != null) {
						if (e.Message.ToLower().Contains("404")) {
							yield return myLevelManager.instance.StartCoroutine(createParseUser(userName, pass));
						} else {
							Debug.Log("Parse returned a ParseException while logging in: " + e.Code + ": " + e.Message);
							yield return myLevelManager.instance.StartCoroutine(createParseUser(userName, pass));
						}
					} else {
						Debug.Log("returned an exception while logging in: " + m_logInTask.Exception.Message);
						yield return myLevelManager.instance.StartCoroutine(createParseUser(userName, pass));
					}
				} else if(m_logInTask.Result != null) {
					// we want to load the user info before the main part loads
					yield return myLevelManager.instance.StartCoroutine(loadParseLoginInfo());
					Debug.Log("Logged In: " + ParseUser.CurrentUser.Username);
					Main.SetUserID(ParseUser.CurrentUser.Username);

					// m_user is assigned last. SaveUser re-checks m_user after calling LogIn, so
					// any path that fails to get here counts as not logged in.
					m_user = ParseUser.CurrentUser;
				} else {
					// sometimes we get here no exception or m_logInTask.Result is null. Don't think that should happen, but if it does we should create a new user
					yield return myLevelManager.instance.StartCoroutine(createParseUser(userName, pass));
				}
			}
		} else {
			yield return null;
		}
	}

	/// <summary>
	/// Clears any existing session: LogOut when the SDK has a current user, otherwise only m_user.
	/// It then signs up with the given name and password. A fault invalidates the session with the
	/// error text and a cancel only logs. Success runs the same steps as a login: SetUserID,
	/// loadParseLoginInfo, then m_user.
	/// </summary>
	public static IEnumerator createParseUser(String userName, String pass) {
		Debug.Log("Creating new ParseUser: " + userName);

		if(ParseUser.CurrentUser != null)
		LogOut();
		else
		m_user = null;
		
		ParseUser newUser = new ParseUser() { Username = userName, Password = pass };
		Task m_signInTask = newUser.SignUpAsync();
		
		while (!m_signInTask.IsCompleted) {
			yield return null;
		}
		if (m_signInTask.IsFaulted) {
			ParseException e = m_signInTask.Exception.InnerExceptions[0] as ParseException;
			
			if (e != null) {
				GCTools.InvalidateSessionWithMessage("Parse returned an exception while saving: " + e.Code + ": " + e.Message);
			} else {
				GCTools.InvalidateSessionWithMessage("Parse returned an exception while saving: " + m_signInTask.Exception.Message);
			}
		} else if (m_signInTask.IsCanceled) {
			Debug.LogError ("Parse login cancelled");
		} else {
			Debug.Log("Created ParseUser: " + ParseUser.CurrentUser.Username);
			Main.SetUserID(ParseUser.CurrentUser.Username);
			yield return myLevelManager.instance.StartCoroutine(loadParseLoginInfo());
			m_user = ParseUser.CurrentUser;
		}
	}

	/// <summary>
	/// The branch depends on m_user. With no session it logs in through Facebook. With a session
	/// not linked to Facebook it either links it or switches to the account that already has that
	/// Facebook ID. With a linked session it only warns. The first two branches pause the game
	/// around the network work when Game.current exists.
	/// </summary>
	public static IEnumerator LogInWithFacebook(string userID, string accessToken, DateTime expiration) {
		Debug.Log("logging user " + userID + " in with Faceook");
		if(m_user == null) {
			if (Game.current != null) {
				Game.current.PauseGame();
			}
			m_logInTask = ParseFacebookUtils.LogInAsync(userID, accessToken, expiration);

			while (!m_logInTask.IsCompleted) {
				yield return null;
			}
			if (m_logInTask.IsFaulted) {
				// On a fault or cancel, m_user stays null, so callers see that no login happened.
				// The game is still unpaused below.
				Debug.LogError ("Error logging user into Parse: " + m_logInTask.Exception.InnerException.Message);
			} else if (m_logInTask.IsCanceled) {
				Debug.LogError ("Parse login cancelled");
			} else {
				yield return myLevelManager.instance.StartCoroutine(loadParseLoginInfo());
				Debug.Log("Logged In to Parse from Facebook");
				
				Main.SetUserID(ParseUser.CurrentUser.Username);
				
				m_user = ParseUser.CurrentUser;
			}
			if (Game.current != null) {
				Game.current.UnPauseGame();
			}
		} else if (!ParseFacebookUtils.IsLinked (m_user)) {
			// if no connection to Facebook account
			if (Game.current != null) {
				Game.current.PauseGame();
			}
			// Counts users whose serviceId begins with the Facebook user id. The count picks one
			// of the three branches below.
			var query = ParseUser.Query.WhereStartsWith("serviceId", userID);

			Task<int> queryTask = query.CountAsync();
			while (!queryTask.IsCompleted) {
				yield return null;
			}

			// If the count query fails, the current account is linked as it would be for a zero
			// count. In this branch a link failure is only logged, with no logout and no retry.
			if (queryTask.IsFaulted) {
				ParseException qe = queryTask.Exception.InnerExceptions[0] as ParseException;
				Debug.LogWarning("Query failed: " + (qe != null ? qe.Code + ": " + qe.Message : queryTask.Exception.Message));

				Debug.Log ("Attmepting to link current user with Facebook");
				Task t = ParseFacebookUtils.LinkAsync (m_user, userID, accessToken, expiration);
				while (!t.IsCompleted) {
					yield return null;
				}
				if (t.IsFaulted) {
					ParseException ee = t.Exception.InnerExceptions[0] as ParseException;
					Debug.LogWarning ("Error linking ParseUser with Facebook: " + (ee != null ? ee.Code + ": " + ee.Message : t.Exception.Message));
				} else {
					// Reloads m_user from the server after a successful link.
					Task<ParseUser> fetch = m_user.FetchAsync ();
					while (!fetch.IsCompleted) {
						yield return null;
					}
					Debug.Log ("Linked Successfully with Facebook");
				}
			} else if (queryTask.Result > 0) {
				Debug.Log ("User already exists. Attempting to log user in with Facebook");
				m_logInTask = ParseFacebookUtils.LogInAsync(userID, accessToken, expiration);
				while (!m_logInTask.IsCompleted) {
					yield return null;
				}
				if (m_logInTask.IsFaulted) {
					ParseException e = m_logInTask.Exception.InnerExceptions[0] as ParseException;
					GCTools.InvalidateSessionWithMessage("Error logging user into Parse with Facebook: " + (e != null ? e.Code + ": " + e.Message : m_logInTask.Exception.Message));
				} else if (m_logInTask.IsCanceled) {
					Debug.LogError ("Parse login cancelled");
				} else {
					yield return myLevelManager.instance.StartCoroutine(loadParseLoginInfo());
					Debug.Log("Logged In to Parse from Facebook");

					m_user = ParseUser.CurrentUser;

					if (m_user != null && myProfileManager.currentProfile != null) {
						Dictionary<string, object> local = myProfileManager.currentProfile.UserObject;
						Dictionary<string, object> server = GetUserDict();

						Gui_ConfirmProfileWindow.instance.Show(local, server, LoadedFromFacebook);
					}
				}
			} else {
				// No matching account was found, so the current account is linked.
				Debug.Log ("Attmepting to link current user with Facebook");
				// if no specific account exists, then link. If this account does not exist, then create one.
				Task t = ParseFacebookUtils.LinkAsync (m_user, userID, accessToken, expiration);
				while (!t.IsCompleted) {
					yield return null;
				}
				if (t.IsFaulted) {
					// If the link fails with an inner exception, the session is dropped and a
					// Facebook login is tried. That login reaches whichever account Parse ties to
					// this Facebook id, and then shows the same profile choice. With no inner
					// exception, only a warning is logged and m_user stays as it was.
					if (t.Exception.InnerExceptions.Count > 0) {
						ParseException ee = t.Exception.InnerExceptions[0] as ParseException;
						Debug.LogWarning ("Error linking ParseUser with Facebook: " + (ee != null ? ee.Code + ": " + ee.Message : t.Exception.Message));

						LogOut();
						// If we fail to login, we will create a new user
						m_logInTask = ParseFacebookUtils.LogInAsync(userID, accessToken, expiration);
						while (!m_logInTask.IsCompleted) {
							yield return null;
						}
						if (m_logInTask.IsFaulted) {
							ParseException e = m_logInTask.Exception.InnerExceptions[0] as ParseException;
							GCTools.InvalidateSessionWithMessage("Error logging user into Parse with Facebook: " + (e != null ? e.Code + ": " + e.Message : m_logInTask.Exception.Message));
						} else if (m_logInTask.IsCanceled) {
							Debug.LogError ("Parse login cancelled");
						} else {
							yield return myLevelManager.instance.StartCoroutine(loadParseLoginInfo());
							Debug.Log("Account was already linked. Logged In to Parse from Facebook.");
							
							m_user = ParseUser.CurrentUser;
							
							if (m_user != null && myProfileManager.currentProfile != null) {
								Dictionary<string, object> local = myProfileManager.currentProfile.UserObject;
								Dictionary<string, object> server = GetUserDict();
								Gui_ConfirmProfileWindow.instance.Show(local, server, LoadedFromFacebook);
							}
						}
					} else {
						Debug.LogWarning("Error linking ParseUser with Facebook: " + t.Exception.Message);
					}
				} else {
					Task<ParseUser> fetch = m_user.FetchAsync ();
					while (!fetch.IsCompleted) {
						yield return null;
					}
					Debug.Log ("Linked Successfully with Facebook");
				}
			}
			if (Game.current != null) {
				Game.current.UnPauseGame();
			}
		} else {
			Debug.LogWarning("Already logged in to parse with Facebook!");
		}
	}

	/// <summary>
	/// Callback from the confirm window after a Facebook login. Choosing the local profile only
	/// sets the user id. Choosing the server profile pauses the game, sets lastSave to -1, writes
	/// the profile as JSON to the save file, and reloads it into the profile manager. It then
	/// re-enables Main.CanSave and loads the ReloadProfile scene.
	/// </summary>
	public static void LoadedFromFacebook(Dictionary<string, object> chosenProfile, bool isLocal) {
		Debug.Log("Setting userid from LoadedFromFacebook");
		Main.SetUserID(ParseUser.CurrentUser.Username);
		if (!isLocal) {
			Game.current.PauseGame();
			chosenProfile["lastSave"] = -1;
			
			string completeProfileString = Json.Serialize(chosenProfile);
			GCTools.saveFile(myProfile.MobileFilePath + "Pendulum.sav", completeProfileString);
			
			myProfileManager.ResetProfile();
			myProfileManager.currentProfile.LoadCurrentProfile(chosenProfile);
			
			Main.CanSave = true;
			Application.LoadLevel("ReloadProfile");
		}
	}

	/// <summary>
	/// Callback from the confirm window that SaveUser opens. Choosing local restarts SaveUser to
	/// upload the local profile. Choosing the server profile installs it the same way
	/// LoadedFromFacebook does, but without pausing the game.
	/// </summary>
	public static void ResumeSave(Dictionary<string, object> chosenProfile, bool isLocal) {
		Debug.Log("Setting userid from ResumeSave");
		Main.SetUserID(ParseUser.CurrentUser.Username);
		if (isLocal) {
			myLevelManager.instance.StartCoroutine(SaveUser());
		} else {
			chosenProfile["lastSave"] = -1;

			string completeProfileString = Json.Serialize(chosenProfile);
			GCTools.saveFile(myProfile.MobileFilePath + "Pendulum.sav", completeProfileString);

			myProfileManager.ResetProfile();
			myProfileManager.currentProfile.LoadCurrentProfile(chosenProfile);

			Main.CanSave = true;
			Application.LoadLevel("ReloadProfile");
		}
	}

	/// <summary>
	/// Guards SaveUser against running twice at once. Every exit inside SaveUser after the flag is
	/// set clears it again.
	/// </summary>
	public static bool IsSaving = false;

	//STATIC METHODS
	public static IEnumerator SaveUser() {
		// Runs only when saving is enabled, the device is online and CanSave is true. Otherwise,
		// if CanSave is true, it logs out so a later call logs in again. A call made while another
		// save is running returns at once.
		if(Main.SavingEnabled && InternetIsAvailable() && CanSave) {
			if (IsSaving) {
				yield break;
			}
			IsSaving = true;
			// With no session, it logs in with Main.UserID and the device password.
			// CheckValidProfile then compares the local profile with the server one. If it returns
			// any object other than the local dictionary, the game is unpaused, the choice goes to
			// the confirm window with ResumeSave as the callback, and nothing is saved.
			if(m_user == null) {
				if (Game.current != null) {
					Game.current.PauseGame();
				}
				yield return myLevelManager.instance.StartCoroutine(LogIn(Main.UserID, LogInPassword()));
				if(m_user == null) {
					if (Game.current != null) {
						Game.current.UnPauseGame();
					}
					IsSaving = false;
					yield break;
				}
				
				Dictionary<string,object> local = myProfileManager.currentProfile.UserObject;
				Dictionary<string, object> server = GetUserDict();
				Dictionary<string, object> chosen = myProfileManager.currentProfile.CheckValidProfile(local, server, User.Username);
				if (chosen != local) {
					if (Game.current != null) {
						Game.current.UnPauseGame();
					}
					Gui_ConfirmProfileWindow.instance.Show(local, server, ResumeSave);
					IsSaving = false;
					yield break;
				}
			} else if (myProfileManager.currentProfile.newProfile) {
				IsSaving = false;
				yield break;
			}
			
			// Refreshes the UserInfo object and points the user's userInfo field at it before
			// copying the profile.
			setUserData();
			
			m_user["userInfo"] = m_user_data;
			
			// Keys creationDate, userid and legacyCreatedOn are skipped. A non-null widget is
			// turned into text, encoded as ASCII bytes and compressed, and GetUserDict reverses
			// this. Other keys overwrite an existing field when the value differs by reference. A
			// new field is added only for a non-null value, so a null in the profile never creates
			// one.
			foreach (KeyValuePair<string, object> kvp in myProfileManager.currentProfile.UserObject) {
				if (kvp.Key == "creationDate" || kvp.Key == "userid" || kvp.Key == "legacyCreatedOn") {
					// ignore!
				} else if (kvp.Key == "widget" && kvp.Value != null) {
					// we should compress widget, but only if its not null
					m_user[kvp.Key] = SharpZip.Compress(Encoding.ASCII.GetBytes(kvp.Value.ToString()));
				} else {
					if (m_user.ContainsKey(kvp.Key)) {
						if (m_user[kvp.Key] != kvp.Value) {
							m_user[kvp.Key] = kvp.Value;
						}
					} else {
						// don't add a key if the value is null
						if (kvp.Value != null) {
							m_user[kvp.Key] = kvp.Value;
						}
					}
				}
			}
			
			// Saves the user and polls until the save completes.
			Task saveTask = m_user.SaveAsync();
			
			while (!saveTask.IsCompleted) {
				yield return null;
			}
			// A Parse error whose message contains "the request timed out" clears IsSaving and
			// runs a whole new SaveUser, waiting for it; the flag is cleared so the guard does not
			// reject the nested call. An offline message logs out. Any other Parse error
			// invalidates the session, giving the code, message and object id.
			if (saveTask.IsFaulted) {
				ParseException e = saveTask.Exception.InnerExceptions[0] as ParseException;
				
				if (e != null) {
					if (e.Message.ToLower().Contains("the request timed out")) {
						IsSaving = false;
						yield return myLevelManager.instance.StartCoroutine(SaveUser());
					} else if (e.Message.ToLower().Contains("internet connection") && e.Message.ToLower().Contains("offline")) {
						Debug.Log(e.Message);
						LogOut();
					} else {
						GCTools.InvalidateSessionWithMessage("Parse returned an exception while saving: " + e.Code + ": " + e.Message + ", object id = "+m_user.ObjectId);
					}
				} else {
					// For an error that is not a ParseException, the user's fields are rebuilt the
					// same way GetUserDict does it, minus creationDate. The result is serialised
					// to JSON and Base64-encoded, then sent as an ErrorReport along with the
					// exception's type name and encoded stack trace.
					Exception inner = saveTask.Exception.InnerExceptions[0];
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (KeyValuePair<string, object> kvp in m_user) {
						if (kvp.Key == "username" || kvp.Key == "password" || kvp.Key == "objectId" || kvp.Key == "authData" || kvp.Key == "createdAt" || kvp.Key == "updatedAt" || kvp.Key == "ACL" || kvp.Key == "code" || kvp.Key == "email" || kvp.Key == "error" || kvp.Key == "userInfo") {
							// ignore
						} else if (kvp.Key == "widget"){
							byte[] widgetBytes = m_user.Get<byte[]>("widget");
							string widgetJson = Encoding.ASCII.GetString(SharpZip.Decompress(widgetBytes));
							dict[kvp.Key] = widgetJson;
						} else {
							dict[kvp.Key] = kvp.Value;
						}
					}
					string encodedProfile = GCTools.EncodeTo64(Json.Serialize(dict));
					sendErrorReport(Main.UserID, encodedProfile, inner.Message, inner.GetType().Name, GCTools.EncodeTo64(inner.StackTrace));
				}
			} else {
				Debug.Log("Saved User");
			}
			// This point is reached on every path that gets past the checks, including an existing
			// session where this call never paused the game.
			if (Game.current != null) {
				Game.current.UnPauseGame();
			}
			IsSaving = false;
		} else {
			if (CanSave) {
				Debug.LogWarning("Lost internet connection. Logging out of parse");
				LogOut();
			}
			yield break;
		}
	}

	/// <summary>
	/// Builds an ErrorReport with five string fields. The save is started but not awaited, so its
	/// outcome is not seen here.
	/// </summary>
	public static void sendErrorReport(string userID, string profile, string message, string code, string stackTrace) {
		ParseObject errorReport = new ParseObject("ErrorReport");
		errorReport["userID"] = userID;
		errorReport["profile"] = profile;
		errorReport["message"] = message;
		errorReport["code"] = code;
		errorReport["stackTrace"] = stackTrace;
		errorReport.SaveAsync();
	}

	/// <summary>
	/// Rewrites the cached UserInfo object for the next user save, creating it with the user id if
	/// it is null. Several fields are written only when their source is non-zero or non-empty. For
	/// those, a value written by an earlier save stays on the object when the current source is
	/// zero or empty.
	/// </summary>
	private static void setUserData() {
		if(m_user_data == null) {
			m_user_data = new ParseObject("UserInfo");
			m_user_data["userID"] = Main.UserID;
		}
		m_user_data["scores"] = NeighbourItem.Self.highScores;
		m_user_data["level"] = NeighbourItem.Self.Level;

		if (myProfileManager.currentProfile.age != 0) {
			m_user_data["age"] = myProfileManager.currentProfile.age;
		}
		if (!String.IsNullOrEmpty(myProfileManager.currentProfile.country)) {
			m_user_data["country"] = myProfileManager.currentProfile.country;
		}
		if (myProfileManager.currentProfile.UserObject.ContainsKey("email")) { // how we have email stored now
			m_user_data["email"] = myProfileManager.currentProfile.UserObject["email"];
		}
		m_user_data["firstName"] = NeighbourItem.Self.FirstName;
		m_user_data["lastName"] = NeighbourItem.Self.LastName;
		if (!String.IsNullOrEmpty(myProfileManager.currentProfile.gender)) {
			m_user_data["gender"] = myProfileManager.currentProfile.gender;
		}
		if (!String.IsNullOrEmpty(myProfileManager.currentProfile.locale)) {
			m_user_data["locale"] = myProfileManager.currentProfile.locale;
		}
		m_user_data["currentMemoryID"] = Analytics.GetCurrentMemory();
		m_user_data["numFriends"] = myProfileManager.currentProfile.allAppFriends.Count - 1; // NOTE: the length contains an extra {Profile}, which might not be used to lets subtract

		// we can see these, but they're for users
		if (canPost("number_of_invites_sent")) {
			m_user_data["invitesSent"] = myProfileManager.currentProfile.getVar("number_of_invites_sent");
		}
		if (canPost("total_gifts_received")) {
			m_user_data["giftsRecieved"] = myProfileManager.currentProfile.getVar("total_gifts_received");
		}
		if (canPost("total_hobs_completed")) {
			m_user_data["totalHobsPlayed"] = myProfileManager.currentProfile.getVar("total_hobs_completed");
		}
		if (canPost("total_usd_in_cents")) {
			m_user_data["LTV"] = myProfileManager.currentProfile.getVar("total_usd_in_cents");
		}
		if (canPost("number_of_payments")) {
			m_user_data["numberOfPaymentRecords"] = myProfileManager.currentProfile.getVar("number_of_payments");
		}
		m_user_data["conversionCalendarDays"] = myProfileManager.currentProfile.getUserProperty("tab_conversion_calendardays");
		m_user_data["conversionSessions"] = myProfileManager.currentProfile.getUserProperty("tab_conversion_sessions");

		// new u filters
		if (canPost("cheater")) {
			m_user_data["cheater"] = myProfileManager.currentProfile.getVar("cheater");
		}
		
		// Set to 1 for a paying user whose cheater var is 1. Nothing here ever writes a different
		// value.
		if (Analytics.IsPaid() && myProfileManager.currentProfile.getVar("cheater") == 1) {
			// use same way device is set to paying user
			m_user_data["cheaterPayer"] = 1;
		}
		
		// Both dates are stored as seconds since 1970-01-01, as doubles. For example, a createdOn
		// one day after that epoch gives 86400.
		m_user_data["createdDate"] = (myProfileManager.currentProfile.createdOn - new DateTime(1970, 1, 1)).TotalSeconds;
		m_user_data["lastSeenDate"] = (Main.ServerTimestamp - new DateTime(1970, 1, 1)).TotalSeconds;
		m_user_data["totalDaysPlayed"] = myProfileManager.currentProfile.getVar("totalDaysPlayed");
		m_user_data["totalSessionsPlayed"] = Analytics.GetTotalSessions();
		m_user_data["OS"] = SystemInfo.operatingSystem;

		// When newlyAcquired holds an absolute URL, the whole value is stored and its query is
		// split on '&' and then '='. Known utm_ names are copied without URL decoding. For
		// "?utm_source=a&utm_medium", utm_source becomes "a" and utm_medium becomes "". For
		// "utm_term=a=b", only "a" is kept.
		if (myProfileManager.currentProfile.UserObject.ContainsKey("newlyAcquired") && myProfileManager.currentProfile.UserObject["newlyAcquired"] != null) {
			string referralUrl = myProfileManager.currentProfile.UserObject["newlyAcquired"].ToString();
			if (!String.IsNullOrEmpty(referralUrl) && Uri.IsWellFormedUriString(referralUrl, UriKind.Absolute)) {
				m_user_data["referralNewUser"] = myProfileManager.currentProfile.UserObject["newlyAcquired"];
				Uri referralUri = new Uri(myProfileManager.currentProfile.UserObject["newlyAcquired"].ToString());
				string referralQuery = referralUri.Query;
				if (!String.IsNullOrEmpty(referralQuery)) {
					referralQuery = referralQuery.Replace("?", String.Empty);
					foreach (string param in referralQuery.Split('&')) {
						string paramName = param.Split('=')[0];
						string paramValue = param.Contains("=") ? param.Split('=')[1] : String.Empty;
						switch (paramName) {
							case "utm_source":
								m_user_data["utm_source"] = paramValue;
								break;
							case "utm_campaign":
								m_user_data["utm_campaign"] = paramValue;
								break;
							case "utm_content":
								m_user_data["utm_content"] = paramValue;
								break;
							case "utm_medium":
								m_user_data["utm_medium"] = paramValue;
								break;
							case "utm_term":
								m_user_data["utm_term"] = paramValue;
								break;
						}
					}
				}
			}
		}
		// Written on every call, whatever Main.referrerUrl currently holds.
		m_user_data["referralReEngaged"] = Main.referrerUrl;

		// Each dailyInfo entry counts as one day. hobsPlayed, ltv and sessions are summed from
		// each entry's JSON, and a missing key adds 0. ltv is parsed with stringToInt and then
		// added to a float.
		float ltvLast7 = 0f;
		int hobsPlayedLast7 = 0;
		int sessionsLast7 = 0;
		int daysPlayedLast7 = 0;
		foreach (KeyValuePair<DateTime, string> day in myProfileManager.currentProfile.dailyInfo) {
			daysPlayedLast7++;
			Dictionary<string, object> dayInfo = Json.Deserialize(day.Value) as Dictionary<string, object>;
			if (dayInfo.ContainsKey("hobsPlayed")) {
				hobsPlayedLast7 += GCTools.stringToInt(dayInfo["hobsPlayed"].ToString());
			}
			if (dayInfo.ContainsKey("ltv")) {
				ltvLast7 += GCTools.stringToInt(dayInfo["ltv"].ToString());
			}
			if (dayInfo.ContainsKey("sessions")) {
				sessionsLast7 += GCTools.stringToInt(dayInfo["sessions"].ToString());
			}
		}
		// A zero total is written as null rather than 0. The days and sessions totals are always
		// written, even when zero.
		if (hobsPlayedLast7 != 0) {
			m_user_data["hobsPlayedLast7Days"] = hobsPlayedLast7;
		} else {
			m_user_data["hobsPlayedLast7Days"] = null;
		}
		if (ltvLast7 != 0f) {
			m_user_data["LTVLast7Days"] = ltvLast7;
		} else {
			m_user_data["LTVLast7Days"] = null;
		}
		m_user_data["daysPlayedLast7Days"] = daysPlayedLast7;
		m_user_data["sessionsPlayedLast7Days"] = sessionsLast7;

		// new for ab tests

		string ABTestString = string.Empty;
		// Joins the A/B test values with commas in the dictionary's enumeration order. For
		// example, values "A" and "B2" give "A,B2", and no vars give an empty string.
		foreach (KeyValuePair<string, object> var in ABTesting.ABTestVars) {
			if (!String.IsNullOrEmpty(ABTestString)) {
				ABTestString += ",";
			}
			ABTestString += var.Value;
		}
		m_user_data["ABTest"] = ABTestString;

		// NOTE: new u filter variables
		string conversionMemory = myProfileManager.currentProfile.getUserProperty("conversion_memory");
		if (!String.IsNullOrEmpty(conversionMemory)) {
			m_user_data["conversionMemory"] = conversionMemory;
		}
		string conversionPremiumItem = myProfileManager.currentProfile.getUserProperty("conversion_premium_item");
		if (!String.IsNullOrEmpty(conversionPremiumItem)) {
			m_user_data["conversionPremiumItem"] = conversionPremiumItem;
		}
	}

	/// <summary>
	/// Returns true for any non-zero var, including negative ones. Callers use it to skip counters
	/// that are zero.
	/// </summary>
	private static bool canPost(string varName) {
		if(myProfileManager.currentProfile.getVar(varName) != 0)
			return true;
		return false;
	}

	/// <summary>
	/// Waits every frame, with no time limit, until the SDK has a current user. It then posts that
	/// user's objectId to the game server's /login, with processOrders set to 0 for the two psint
	/// app IDs and 1 otherwise. The UserInfo fetch runs while the request is in flight, and both
	/// are awaited before the response is read.
	/// </summary>
	public static IEnumerator loadParseLoginInfo() {
		while (ParseUser.CurrentUser == null) {
			yield return null;
		}
		WWWForm formData = new WWWForm();
		formData.AddField ("fbUser", ParseUser.CurrentUser.ObjectId);
		if (Main.AppID == "psintrelease" || Main.AppID == "psinttest") {
			formData.AddField ("processOrders", 0);
		} else {
			formData.AddField ("processOrders", 1);
		}
		formData.AddField ("platform", "mobile");
		
		WWW request = new WWW(Main.AppURL + "/login", formData);
		
		Task fetchTask = null;
		// m_user_data is replaced by the user's userInfo pointer. FetchIfNeededAsync loads its
		// fields if they are not present yet.
		if (ParseUser.CurrentUser.ContainsKey("userInfo")) {
			m_user_data = ParseUser.CurrentUser.Get<ParseObject>("userInfo");
			if (m_user_data != null) {
				fetchTask = m_user_data.FetchIfNeededAsync();
			}
		}

		while (!request.isDone) {
			yield return null;
		}
		if (fetchTask != null) {
			while(!fetchTask.IsCompleted) {
				yield return null;
			}
		}
		
		// HANDLE AWAKE EVENTS
		if(!String.IsNullOrEmpty(request.error)) {
			Debug.LogError(request.error);
		} else if (!String.IsNullOrEmpty(request.text)) {
			Dictionary<string, object> dict =  Json.Deserialize(request.text) as Dictionary<string,object>;
			if (dict == null) {
				GCTools.InvalidateSessionWithMessage("DOWNLOAD ERROR: '" + request.text + "'");
			} else {
				// HANDLE DATA

				if(dict.ContainsKey("status")) {
					Debug.Log("Login status: " + (string)dict["status"]);
					if ((string)dict["status"] == "error") {
						GCTools.InvalidateSessionWithMessage(Main.AppURL + "/login failed: " + request.text);
						yield break;
					}
				}
				
				if(dict.ContainsKey("data")) {
					Dictionary<string, object> inner =  dict["data"] as Dictionary<string,object>;
					// Main.Version comes from data.version and defaults to 0. A modifiedUser value
					// of "true", compared without case, makes the code re-fetch the user and store
					// the result in m_user.
					Main.SessionID = "Parse";
					if (inner.ContainsKey("version")) {
						Main.Version = GCTools.stringToInt(inner["version"].ToString());
					} else {
						Main.Version = 0;
					}
					
					if (inner.ContainsKey("modifiedUser") && inner["modifiedUser"].ToString().ToLower() == "true") {
						Task<ParseUser> fetchUserTask = ParseUser.CurrentUser.FetchAsync ();
						while (!fetchUserTask.IsCompleted) {
							yield return null;
						}
						m_user = fetchUserTask.Result;
					}
					Debug.Log("Revision = " + Main.Version);

					// A response with data but no servertime invalidates the session.
					if (!inner.ContainsKey("servertime")) {
						GCTools.InvalidateSessionWithMessage("No Server timestamp recieved from login");
						yield break;
					}
					// The cast expects MiniJSON to have parsed the number as a long.
					// ServerTimeDiff is the server time minus DateTime.Now, in whole seconds. For
					// example, if the converted server time is 60 seconds later than the local
					// clock, the difference is 60.
					long servertime = (long)inner["servertime"];
					DateTime serverDateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
					serverDateTime = serverDateTime.AddSeconds(servertime);
					DateTime clientDateTime = DateTime.Now;
					Main.ServerTimeDiff = (long)(serverDateTime - clientDateTime).TotalSeconds;
				}
			}
		}
	}

	/// <summary>
	/// Finds the Order rows whose order_id is in the list and whose receiver is the current
	/// Facebook user. For each row, item_id is read from its JSON item and looked up among the
	/// inventory's premium purchases. Only items that are found are completed through
	/// Main.CompleteOrder, and the order timer is reset afterwards.
	/// </summary>
	public static IEnumerator checkOrders(List<string> orderIds) {
		var query = ParseObject.GetQuery("Order").WhereContainedIn("order_id", orderIds.ToArray()).WhereEqualTo("receiver", FB.UserId);
		Task<IEnumerable<ParseObject>> queryTask = query.FindAsync();
		while (!queryTask.IsCompleted) {
			yield return null;
		}
		foreach (ParseObject orderObj in queryTask.Result) {
			Dictionary<string, object> item = Json.Deserialize(orderObj["item"].ToString()) as Dictionary<string, object>;
			Inventory.PremiumPurchase premiumItem = myProfileManager.currentProfile.inventory.getPremiumPurchaseByID(item["item_id"].ToString());
			if (premiumItem != null) {
			  	Main.CompleteOrder(orderObj["order_id"].ToString(), premiumItem);
	  		}
	  	}
		Main.instance.ResetOrderTimer();
	}

	/// <summary>
	/// Loads the UserInfo rows for the given user ids. A faulted query is treated as no rows. Other
	/// neighbours take their level and their whole score table from their row, while the player's
	/// own scores are merged puzzle by puzzle.
	/// </summary>
	public static IEnumerator getUserInfo(List<string> users) {
		var query = ParseObject.GetQuery("UserInfo").WhereContainedIn("userID", users.ToArray());
		Task<IEnumerable<ParseObject>> queryTask = query.FindAsync();
		while (!queryTask.IsCompleted) {
			yield return null;
		}
		// The inventory bar refresh and HasUserInfo below run even when the query faulted.
		foreach (ParseObject infoObj in queryTask.IsFaulted ? new ParseObject[0] : queryTask.Result) {
			NeighbourItem neighbour = myProfileManager.currentProfile.GetNeighbour(infoObj.Get<string>("userID"));
			if (neighbour != null) {
				if (neighbour == NeighbourItem.Self) {
					if (m_user_data != null) {
						if (m_user_data.ObjectId != infoObj.ObjectId) {
							// When the player has two UserInfo rows, the one with the later
							// UpdatedAt is kept and the other is deleted without waiting. Equal
							// times, or a cached object that was never saved (its null UpdatedAt
							// makes the comparison false), delete the row from the query, and that
							// row's scores are skipped.
							if (m_user_data.UpdatedAt < infoObj.UpdatedAt) {
								m_user_data.DeleteAsync();
								m_user_data = infoObj;
							} else {
								infoObj.DeleteAsync();
								continue;
							}
						}
					} else {
						m_user_data = infoObj;
					}
				} else {
					neighbour.Level = infoObj.Get<int>("level");
				}

				Dictionary<string, object> userScores = infoObj.Get<Dictionary<string, object>>("scores");
				if (userScores != null) {
					if (neighbour != NeighbourItem.Self) {
						neighbour.highScores = userScores;
					} else {
						foreach (KeyValuePair<string, object> kvp in userScores) {
							Dictionary<string, object> serverScoreSet = kvp.Value as Dictionary<string, object>;
							if (serverScoreSet != null) {
								updateScoreFromServer(serverScoreSet, kvp.Key);
							}
						}
					}
				}
			}
		}
		if (GuiManager.current != null) {
			Gui_InventoryBar inventory = GuiManager.current.getGui("inventory") as Gui_InventoryBar;
			if (inventory != null) {
				inventory.UpdateNeighbours();
			}
		}
		
		HasUserInfo = true;
	}

	/// <summary>
	/// Timestamps are seconds since 1970 of Main.ServerTimestamp. A new puzzle gets the score for
	/// all four periods.
	/// </summary>
	public static void postScore(int score, string puzzleID) {
		long currentTime = (long)(Main.ServerTimestamp - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds;
		Dictionary<string, object> miscScores = NeighbourItem.Self.highScores;
		Dictionary<string, object> scoreSet;
		if (!miscScores.ContainsKey(puzzleID)) {
			scoreSet = new Dictionary<string, object>();
			scoreSet["dailyScore"] = score;
			scoreSet["dailyDatePosted"] = currentTime;
			scoreSet["weeklyScore"] = score;
			scoreSet["weeklyDatePosted"] = currentTime;
			scoreSet["monthlyScore"] = score;
			scoreSet["monthlyDatePosted"] = currentTime;
			scoreSet["alltimeScore"] = score;
			scoreSet["alltimeDatePosted"] = currentTime;
			miscScores[puzzleID] = scoreSet;
		} else {
			// If the stored entry is not a dictionary, scoreSet is null, the loop is skipped, and
			// null is stored back for the puzzle.
			scoreSet = miscScores[puzzleID] as Dictionary<string, object>;
			// For an existing puzzle, the loop runs at most once and acts as a block that can be
			// left early. Daily, weekly and monthly are updated in that order, stopping at the
			// first one that does not change. All-time is checked only when all three changed. For
			// example, with a daily best of 50 posted today, a score of 40 stops at daily and
			// leaves every other period untouched.
			while (scoreSet != null) {
				if (!updateScore (ref scoreSet, "daily", score, Main.ServerTimestamp)) {
					break;
				}
				if (!updateScore (ref scoreSet, "weekly", score, Main.ServerTimestamp)) {
					break;
				}
				if (!updateScore (ref scoreSet, "monthly", score, Main.ServerTimestamp)) {
					break;
				}
				if (int.Parse (scoreSet["alltimeScore"].ToString ()) < score) {
					scoreSet["alltimeScore"] = score;
					scoreSet["alltimeDatePosted"] = currentTime;
				}
				break;
			}
			
			miscScores[puzzleID] = scoreSet;
		}
		NeighbourItem.Self.highScores = miscScores;
	}

	/// <summary>
	/// The window is 1, 7 or 30 days depending on key. The stored score and date are replaced when
	/// the stored date plus the window falls before currentTime, or when the new score is higher.
	/// The return value says whether a write happened. For example, a weekly best of 100 posted 8
	/// days ago is replaced by a score of 20.
	/// </summary>
	private static bool updateScore(ref Dictionary<string, object> scoreSet, string key, int score, DateTime currentTime) {
		long currentTimestamp = (long)(currentTime - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds;
		int dayCount = 1;
		if (key == "weekly") {
			dayCount = 7;
		}
		if (key == "monthly") {
			dayCount = 30;
		}
		long datePosted = long.Parse (scoreSet[key + "DatePosted"].ToString ());
		DateTime oldDate = new DateTime(1970, 1, 1, 0, 0, 0, 0);
		oldDate = oldDate.AddSeconds(datePosted);
		if (oldDate.AddDays(dayCount) < currentTime) {
			scoreSet[key + "Score"] = score;
			scoreSet[key + "DatePosted"] = currentTimestamp;
			return true;
		} else if (int.Parse (scoreSet[key + "Score"].ToString ()) < score) {
			scoreSet[key + "Score"] = score;
			scoreSet[key + "DatePosted"] = currentTimestamp;
			return true;
		}
		return false;
	}

	/// <summary>
	/// If there is no local entry for the puzzle, the server set is adopted whole. Otherwise, for
	/// each period whose server post is still inside its window relative to ServerTimestamp,
	/// updateScore runs with the server score and uses the server post date as currentTime. The
	/// merged date is therefore the server's date.
	/// </summary>
	private static void updateScoreFromServer(Dictionary<string, object> serverScoreSet, string puzzleID) {
		if (!NeighbourItem.Self.highScores.ContainsKey (puzzleID)) {
			NeighbourItem.Self.highScores[puzzleID] = serverScoreSet;
		} else {
			Dictionary<string, object> scoreSet = NeighbourItem.Self.highScores[puzzleID] as Dictionary<string, object>;
			if (scoreSet != null) {
				int score = 0;
				long datePosted;
				DateTime oldDate;

				datePosted = long.Parse(serverScoreSet["dailyDatePosted"].ToString());
				oldDate = new DateTime(1970, 1, 1, 0, 0, 0, 0);
				oldDate = oldDate.AddSeconds(datePosted);
				// For example, take a server daily of 80 posted 10 hours ago and a local daily of
				// 60 posted 2 hours ago. The local window has not expired at the server's date,
				// and 60 is less than 80, so local becomes 80 with the server's date.
				if (oldDate.AddDays(1) > Main.ServerTimestamp) {
					score = int.Parse(serverScoreSet["dailyScore"].ToString());
					updateScore (ref scoreSet, "daily", score, oldDate);
				}

				datePosted = long.Parse(serverScoreSet["weeklyDatePosted"].ToString());
				oldDate = new DateTime(1970, 1, 1, 0, 0, 0, 0);
				oldDate = oldDate.AddSeconds(datePosted);
				if (oldDate.AddDays(7) > Main.ServerTimestamp) {
					score = int.Parse(serverScoreSet["weeklyScore"].ToString());
					updateScore (ref scoreSet, "weekly", score, oldDate);
				}

				datePosted = long.Parse(serverScoreSet["monthlyDatePosted"].ToString());
				oldDate = new DateTime(1970, 1, 1, 0, 0, 0, 0);
				oldDate = oldDate.AddSeconds(datePosted);
				if (oldDate.AddDays(30) > Main.ServerTimestamp) {
					score = int.Parse(serverScoreSet["monthlyScore"].ToString());
					updateScore (ref scoreSet, "monthly", score, oldDate);
				}

				// All-time keeps whichever score is higher. When the server's is higher, its score
				// and post date are copied.
				datePosted = long.Parse(serverScoreSet["alltimeDatePosted"].ToString());
				oldDate = new DateTime(1970, 1, 1, 0, 0, 0, 0);
				oldDate = oldDate.AddSeconds(datePosted);
				score = int.Parse(serverScoreSet["alltimeScore"].ToString());
				int myScore = int.Parse(scoreSet["alltimeScore"].ToString());
				if (score > myScore) {
					scoreSet["alltimeScore"] = score;
					scoreSet["alltimeDatePosted"] = datePosted;
				}

				NeighbourItem.Self.highScores[puzzleID] = scoreSet;
			}
		}
	}

	/// <summary>
	/// Turns m_user into a dictionary shaped like the profile and needs m_user to be set. Account
	/// and system keys and userInfo are left out. widget is decompressed back into a string, and
	/// creationDate comes from the user's CreatedAt.
	/// </summary>
	public static Dictionary<string, object> GetUserDict() {
		Dictionary<string, object> profileContent = new Dictionary<string, object>();
		foreach (KeyValuePair<string, object> kvp in m_user) {
			if (kvp.Key == "username" || kvp.Key == "password" || kvp.Key == "objectId" || kvp.Key == "authData" || kvp.Key == "createdAt" || kvp.Key == "updatedAt" || kvp.Key == "ACL" || kvp.Key == "code" || kvp.Key == "email" || kvp.Key == "error" || kvp.Key == "userInfo") {
				// ignore
			} else if (kvp.Key == "widget") {
				byte[] widgetBytes = m_user.Get<byte[]>("widget");
				string widgetJson = Encoding.ASCII.GetString(SharpZip.Decompress(widgetBytes));
				profileContent[kvp.Key] = widgetJson;
			} else {
				profileContent[kvp.Key] = kvp.Value;
			}
		}
		profileContent["creationDate"] = m_user.CreatedAt;
		return profileContent;
	}

	/// <summary>
	/// Creates a new UserProperties row on each call, holding the current balances and the non-zero
	/// tab_ counters. It then sets a list of tab_ counters to 0 in the profile and records
	/// last_post. The save is not awaited, and the local reset happens whatever its outcome.
	/// </summary>
	public static void PostUserProperties() {
		ParseObject userProperties = new ParseObject("UserProperties");
		userProperties["userID"] = Main.UserID;
		userProperties["tab_timestamp"] = (Main.ServerTimestamp - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds;
		
		userProperties["tab_coins_balance"] = myProfileManager.currentProfile.NCurrency;
		userProperties["tab_stars_balance"] = myProfileManager.currentProfile.Stars + myProfileManager.currentProfile.RankStarOffset;
		userProperties["tab_diamonds_balance"] = myProfileManager.currentProfile.PCurrency;

		userProperties["tab_current_memory"] = Analytics.GetCurrentMemory();
		if(canPost("tab_fullscreen")) {
			userProperties["tab_fullscreen"] = myProfileManager.currentProfile.getVar("tab_fullscreen");
		}
		if(canPost("tab_sound_toggle")) {
			userProperties["tab_sound_toggle"] = myProfileManager.currentProfile.getVar("tab_sound_toggle");
		}
		if(canPost("tab_music_toggle")) {
			userProperties["tab_music_toggle"] = myProfileManager.currentProfile.getVar("tab_music_toggle");
		}
		if(canPost("tab_2ndquests_completed")) {
			userProperties["tab_2ndquests_completed"] = myProfileManager.currentProfile.getVar("tab_2ndquests_completed");
		}
		userProperties["tab_sessions"] = myProfileManager.currentProfile.getVar("tab_sessions");
		if(canPost("tab_coins_earned")) {
			userProperties["tab_coins_earned"] = myProfileManager.currentProfile.getVar("tab_coins_earned");
		}
		if(canPost("tab_coins_purchased")) {
			userProperties["tab_coins_purchased"] = myProfileManager.currentProfile.getVar("tab_coins_purchased");
		}
		if(canPost("tab_coins_purchased_diamonds")) {
			userProperties["tab_coins_purchased_diamonds"] = myProfileManager.currentProfile.getVar("tab_coins_purchased_diamonds");
		}
		if(canPost("tab_coins_spent")) {
			userProperties["tab_coins_spent"] = myProfileManager.currentProfile.getVar("tab_coins_spent");
		}
		if(canPost("tab_diamonds_earned")) {
			userProperties["tab_diamonds_earned"] = myProfileManager.currentProfile.getVar("tab_diamonds_earned");
		}
		if(canPost("tab_diamonds_purchased")) {
			userProperties["tab_diamonds_purchased"] = myProfileManager.currentProfile.getVar("tab_diamonds_purchased");
		}
		if(canPost("tab_diamonds_spent")) {
			userProperties["tab_diamonds_spent"] = myProfileManager.currentProfile.getVar("tab_diamonds_spent");
		}
		if(canPost("tab_diamonds_hints")) {
			userProperties["tab_diamonds_hints"] = myProfileManager.currentProfile.getVar("tab_diamonds_hints");
		}
		if(canPost("tab_diamonds_hobpowerups")) {
			userProperties["tab_diamonds_hobpowerups"] = myProfileManager.currentProfile.getVar("tab_diamonds_hobpowerups");
		}
		if(canPost("tab_diamonds_materials_all")) {
			userProperties["tab_diamonds_materials_all"] = myProfileManager.currentProfile.getVar("tab_diamonds_materials_all");
		}
		if(canPost("tab_diamonds_materials_individual")) {
			userProperties["tab_diamonds_materials_individual"] = myProfileManager.currentProfile.getVar("tab_diamonds_materials_individual");
		}
		if(canPost("tab_diamonds_powerups")) {
			userProperties["tab_diamonds_powerups"] = myProfileManager.currentProfile.getVar("tab_diamonds_powerups");
		}
		if(canPost("tab_diamonds_puzzles")) {
			userProperties["tab_diamonds_puzzles"] = myProfileManager.currentProfile.getVar("tab_diamonds_puzzles");
		}
		if(canPost("tab_diamonds_quests")) {
			userProperties["tab_diamonds_quests"] = myProfileManager.currentProfile.getVar("tab_diamonds_quests");
		}
		if(canPost("tab_diamonds_hobs")) {
			userProperties["tab_diamonds_hobs"] = myProfileManager.currentProfile.getVar("tab_diamonds_hobs");
		}
		if(canPost("tab_area_spend")) {
			// Stored as a float, unlike the other counters.
			userProperties["tab_area_spend"] = (float)myProfileManager.currentProfile.getVar("tab_area_spend");
		}
		if(canPost("tab_memory_payment")) {
			userProperties["tab_memory_payment"] = myProfileManager.currentProfile.getVar("tab_memory_payment");
		}
		if(canPost("tab_num_payments_99")) {
			userProperties["tab_num_payments_99"] = myProfileManager.currentProfile.getVar("tab_num_payments_99");
		}
		if(canPost("tab_num_payments_199")) {
			userProperties["tab_num_payments_199"] = myProfileManager.currentProfile.getVar("tab_num_payments_199");
		}
		if(canPost("tab_num_payments_499")) {
			userProperties["tab_num_payments_499"] = myProfileManager.currentProfile.getVar("tab_num_payments_499");
		}
		if(canPost("tab_num_payments_999")) {
			userProperties["tab_num_payments_999"] = myProfileManager.currentProfile.getVar("tab_num_payments_999");
		}
		if(canPost("tab_num_payments_1999")) {
			userProperties["tab_num_payments_1999"] = myProfileManager.currentProfile.getVar("tab_num_payments_1999");
		}
		if(canPost("tab_num_payments_2999")) {
			userProperties["tab_num_payments_2999"] = myProfileManager.currentProfile.getVar("tab_num_payments_2999");
		}
		if(canPost("tab_num_payments_4999")) {
			userProperties["tab_num_payments_4999"] = myProfileManager.currentProfile.getVar("tab_num_payments_4999");
		}
		if(canPost("tab_num_payments_9999")) {
			userProperties["tab_num_payments_9999"] = myProfileManager.currentProfile.getVar("tab_num_payments_9999");
		}
		if(canPost("tab_gifts_recieved")) {
			userProperties["tab_gifts_recieved"] = myProfileManager.currentProfile.getVar("tab_gifts_recieved");
		}
		if(canPost("tab_num_invites_sent")) {
			userProperties["tab_num_invites_sent"] = myProfileManager.currentProfile.getVar("tab_num_invites_sent");
		}
		if(canPost("tab_hobs_played")) {
			userProperties["tab_hobs_played"] = myProfileManager.currentProfile.getVar("tab_hobs_played");
		}
		// Per-collection counters are keyed by collection ID; for example, ID 3 gives
		// "tab_exhibit_3_upgrades".
		foreach(Collection collection in Collection.collections) {
			if(canPost("tab_exhibit_" + collection.ID + "_upgrades")) {
				userProperties["tab_exhibit_" + collection.ID + "_upgrades"] = myProfileManager.currentProfile.getVar("tab_exhibit_" + collection.ID + "_upgrades");
			}
		}
		string lastPostString = myProfileManager.currentProfile.getUserProperty("last_post");
		if (!string.IsNullOrEmpty(lastPostString)) {
			// last_post holds the seconds value written at the end of the previous call. Days
			// truncates, so 90000 seconds since that post gives 1.
			double lastPost = double.Parse(lastPostString);
			DateTime lastPostTime = new DateTime(1970, 1, 1);
			lastPostTime = lastPostTime.AddSeconds(lastPost);
			userProperties["tab_calendar_days"] = (Main.ServerTimestamp - lastPostTime).Days;
		} else {
			userProperties["tab_calendar_days"] = (Main.ServerTimestamp - myProfileManager.currentProfile.createdOn).Days;
		}
		myProfileManager.currentProfile.setVar("tab_fullscreen", 0);
		myProfileManager.currentProfile.setVar("tab_sound_toggle", 0);
		myProfileManager.currentProfile.setVar("tab_music_toggle", 0);
		myProfileManager.currentProfile.setVar("tab_2ndquests_completed", 0);
		myProfileManager.currentProfile.setVar("tab_sessions", 0);
		myProfileManager.currentProfile.setVar("tab_coins_earned", 0);
		myProfileManager.currentProfile.setVar("tab_coins_purchased", 0);
		myProfileManager.currentProfile.setVar("tab_coins_purchased_diamonds", 0);
		myProfileManager.currentProfile.setVar("tab_coins_spent", 0);
		myProfileManager.currentProfile.setVar("tab_diamonds_earned", 0);
		myProfileManager.currentProfile.setVar("tab_diamonds_purchased", 0);
		myProfileManager.currentProfile.setVar("tab_diamonds_spent", 0);
		myProfileManager.currentProfile.setVar("tab_diamonds_hints", 0);
		myProfileManager.currentProfile.setVar("tab_diamonds_hobpowerups", 0);
		myProfileManager.currentProfile.setVar("tab_diamonds_materials_all", 0);
		myProfileManager.currentProfile.setVar("tab_diamonds_materials_individual", 0);
		myProfileManager.currentProfile.setVar("tab_diamonds_powerups", 0);
		myProfileManager.currentProfile.setVar("tab_diamonds_puzzles", 0);
		myProfileManager.currentProfile.setVar("tab_diamonds_quests", 0);
		myProfileManager.currentProfile.setVar("tab_diamonds_hobs", 0);
		myProfileManager.currentProfile.setVar("tab_lifetime_spend", 0);
		myProfileManager.currentProfile.setVar("tab_memory_payment", 0);
		myProfileManager.currentProfile.setVar("tab_num_payments_99", 0);
		myProfileManager.currentProfile.setVar("tab_num_payments_199", 0);
		myProfileManager.currentProfile.setVar("tab_num_payments_499", 0);
		myProfileManager.currentProfile.setVar("tab_num_payments_999", 0);
		myProfileManager.currentProfile.setVar("tab_num_payments_1999", 0);
		myProfileManager.currentProfile.setVar("tab_num_payments_4999", 0);
		myProfileManager.currentProfile.setVar("tab_num_payments_9999", 0);
		myProfileManager.currentProfile.setVar("tab_gifts_recieved", 0);
		myProfileManager.currentProfile.setVar("tab_num_invites_sent", 0);
		myProfileManager.currentProfile.setVar("tab_hobs_played", 0);
		foreach(Collection collection in Collection.collections) {
			myProfileManager.currentProfile.setVar("tab_exhibit_" + collection.ID + "_upgrades", 0);
		}
		// Recording the current server time here makes the next call's tab_calendar_days count
		// from this post.
		myProfileManager.currentProfile.replaceUserProperty("last_post", (Main.ServerTimestamp - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds.ToString());
		userProperties.SaveAsync();
	}

	/// <summary>
	/// Only checks the reachability that Unity reports. It does not confirm that Parse or the game
	/// server can be reached.
	/// </summary>
	public static bool InternetIsAvailable() {
		return (Application.internetReachability != NetworkReachability.NotReachable);
	}
}
