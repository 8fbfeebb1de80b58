/*
 * A Task that connects the game to the Facebook SDK. On awake it calls FB.Init and adds an
 * HttpConnector child task, and IsBusy stays true until the SDK's init-end callback runs. When in
 * the connect phase, it waits for the connector to stop connecting, logs the response text and
 * returns to idle. Getters return the stored friend lists, name results and per-type ranking
 * lists.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Evlelia
{
	public class FacebookLinkage : Task
	{
		private const int PHASE_IDLE = 0;
		private const int PHASE_CONNECT = 1;

		public enum Result
		{
			Connecting,
			Success,
			Cancelled,
			Failure,
		}

		public enum ScoreType
		{
			Type0,
			Type1,

			/// <summary>
			/// Num is not a score type. It is the count used to size the per-type arrays.
			/// </summary>
			Num,
		}

		public enum Filter
		{
			User,
			Non,
			All,
		}

		public class Gift
		{

		}

		public class Score
		{
			/// <summary>
			/// One slot per ScoreType, indexed by casting the enum value to int.
			/// </summary>
			public int[] scores = new int[(int)ScoreType.Num];
		}

		public class FriendInfo
		{
			string userID;
			string iconURL;
			Texture2D iconTexture;
		}
		
		public class FeedInformation
		{
			public string toId = "";
			public string linkName = "";
			public string linkCaption = "";
			public string linkDescription = "";
			public string picture = "";
			public string mediaSource = "";
			public string actionName = "";
			public string actionLink = "";
			public string reference = "";
		}

		public class SendFriendRequestResult
		{
			public string to;
			public string request;
			public string error_code;
			public string error_message;
		}

		public class NameRequestResult
		{
			public string name;
			public string id;
			public string error_code;
			public string error_message;
		}

		Result f_result;

		HttpConnector f_httpConnector;

		/// <summary>
		/// Starts true and is cleared only by InitEndCallback, so IsBusy reports whether SDK
		/// initialisation is still running.
		/// </summary>
		bool f_busy = true;

		List<FriendInfo> f_playingFriendList = new List<FriendInfo>();
		List<FriendInfo> f_noPlayFriendList = new List<FriendInfo>();
		/// <summary>
		/// The array holds one list per score type, and each list is null until one is stored in
		/// it. GetRankingList returns null for that type until then.
		/// </summary>
		List<Score>[] f_scoreList = new List<Score>[(int)ScoreType.Num];
		List<NameRequestResult> f_nameResult = new List<NameRequestResult>();
		int[] f_myScores = new int[(int)ScoreType.Num];

		public override void OnAwake()
		{
			this.Initialize();
			this.SetDebugLogGroup(DebugLogGroup.Network);
			
			f_httpConnector = this.AddTask(typeof(HttpConnector)) as HttpConnector;
		}

		public override void OnStart()
		{

		}

		public override void OnUpdate()
		{
			switch(this.GetPhase())
			{
			case PHASE_IDLE : break;
			case PHASE_CONNECT : this._Connect(); break;
			}
		}

		/// <summary>
		/// Polls the HTTP connector each tick. Once it is no longer connecting, whether it
		/// succeeded, failed or timed out, the response text is logged and the phase returns to
		/// idle.
		/// </summary>
		private void _Connect()
		{
			if(!f_httpConnector.IsConnecting())
			{
				DebugPrint(f_httpConnector.GetDataToText());
				this.SetPhase(PHASE_IDLE);
			}
		}

		void Initialize()
		{
			FB.Init(InitStartCallback, InitEndCallback);
		}

		public void Login()
		{

		}

		public void Logout()
		{
			
		}

		public bool IsLogin()
		{


			return false;
		}

		public string GetUserID()
		{


			return null;
		}

		public bool IsBusy()
		{
			return f_busy;
		}

		public Result GetResult()
		{
			return f_result;
		}

		public void RequestPlayingFriendList()
		{


		}

		public List<FriendInfo> GetPlayingFriendList()
		{
			return f_playingFriendList;
		}

		public void RequestNoPlayFriendList()
		{


		}
		
		public List<FriendInfo> GetNoPlayFriendList()
		{
			return f_noPlayFriendList;
		}

		public void RequestUserIcon(string userID = null)
		{


		}
		
		public Texture2D GetUserIcon(string userID)
		{


			return null;
		}

		public void RequestUserName(string userID = null)
		{


		}

		/// <summary>
		/// Returns the name from the first stored result whose id equals userID, or null when there
		/// is no match.
		/// </summary>
		public string GetUserName(string userID)
		{
			foreach(var result in f_nameResult)
			{
				if(result.id == userID)
					return result.name;
			}
			return null;
		}

		public void FeedAboutGame(FeedInformation feedInformation)
		{


		}

		public void UpdateMyScore(int score, ScoreType type)
		{


		}
		
		public void RequestMyScore(ScoreType type)
		{


		}
		
		public int GetMyScore(ScoreType type)
		{


			return 0;
		}

		public void RequestRankingList()
		{


		}

		public List<Score> GetRankingList(ScoreType type)
		{
			return f_scoreList[(int)type];
		}

		public void SendRequestToFriend(Filter filter, string title, string message, string additional, int? max = null)
		{
		}

		void InitStartCallback()
		{
			DebugPrint("facebook set init");
		}
		
		void InitEndCallback(bool isGameShown)
		{
			f_busy = false;
			DebugPrint("init end");
		}
	}
}
