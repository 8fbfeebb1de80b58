/*
 * A Task that runs a single GET or POST through Unity's WWW at a time. GET and POST first cancel
 * any current request, then store the URL, body and headers and enter the connect phase. Each
 * connect tick either creates the WWW or polls it for completion or timeout, setting Status along
 * the way. Callers poll the Is* methods and read results from the WWW, which stays alive after
 * completion until the next Cancel, GET, POST or destroy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Evlelia
{
	public class HttpConnector : Task
	{
		public enum Status
		{
			Idle,
			Connecting,
			Success,
			Error,
			TimeOut,
		}

		public enum Type
		{
			None = -1,
			GET  = 0,
			POST = 1,
		}

		private const int PHASE_IDLE      = 0;
		private const int PHASE_CONNECT   = 1;

		WWW f_www;

		byte[] f_sendData;

		Dictionary<string, string> f_headers;

		Type f_type = Type.None;

		Status f_status;

		string f_url;

		int f_timeOutCount;

		bool f_connected;

		public override void OnAwake()
		{
			this.SetName("HttpConnecter");
			this.SetPauseGroup(Task.PauseGroup.System, alsoChild:false);
			this.SetDebugLogGroup(DebugLogGroup.Network);
		}

		public override void OnDestroy()
		{
			if(f_www != null)
			{
				f_www.Dispose();
				f_www = null;
			}
		}

		public override void OnUpdate()
		{
			base.OnUpdate();

			switch(this.GetPhase())
			{
			case PHASE_IDLE : break;
			case PHASE_CONNECT : this._Connect(); break;
			}
		}

		/// <summary>
		/// The first tick creates the WWW from the stored type, URL, body and headers. Later ticks
		/// check for completion and count towards the timeout, which is measured in ticks.
		/// </summary>
		private void _Connect()
		{
			if(f_www == null)
			{
				DebugPrint("[URL]" + f_url);
				f_timeOutCount = 0;
				switch(f_type)
				{
				case Type.GET:
					if(f_headers == null)
					{
						f_www = new WWW(f_url);
					}
					else
					{
						f_www = new WWW(f_url, null, f_headers);
					}
					break;
				case Type.POST:
					if(f_headers == null)
						f_www = new WWW(f_url, f_sendData);
					else
						f_www = new WWW(f_url, f_sendData, f_headers);
					break;
				}
			}
			else
			{
				// On completion the status becomes Success or Error and the phase returns to idle.
				// The WWW is kept so its data can still be read.
				if(f_www.isDone)
				{
					if(f_www.error == null)
					{
						f_status = Status.Success;
					}
					else
					{
						f_status = Status.Error;
						DebugError("[error]" + f_www.error);
					}
					this.SetPhase(PHASE_IDLE);
				}
				else if(f_timeOutCount >= systemConfig.networkTimeOut)
				{
					// A timeout disposes the WWW through Cancel, so after a timeout
					// GetErrorMessage and the data getters return null.
					Cancel();
					f_status = Status.TimeOut;
					DebugError("[timeout]" + f_timeOutCount);
				}f_timeOutCount++;
			}
		}

		/// <summary>
		/// Cancel runs first and sets the status to Idle, which the next line overrides with
		/// Connecting. The WWW itself is created on the next connect tick.
		/// </summary>
		public void GET(string url, Dictionary<string, string> headers = null)
		{
			Cancel();

			f_type = Type.GET;
			f_status = Status.Connecting;
			f_url = url;
			f_headers = headers;
			
			SetPhase(PHASE_CONNECT);
		}

		public void POST(string url, byte[] sendData, Dictionary<string, string> headers = null)
		{
			Cancel();
			
			f_type = Type.POST;
			f_status = Status.Connecting;
			f_url = url;
			f_sendData = sendData;
			f_headers = headers;
			
			SetPhase(PHASE_CONNECT);
		}

		/// <summary>
		/// Drops any in-flight or finished WWW and returns to idle. Results from the previous
		/// request are no longer available after this.
		/// </summary>
		public void Cancel()
		{
			if(f_www != null)
			{
				f_www.Dispose();
				f_www = null;
			}
			
			f_status = Status.Idle;
			SetPhase(PHASE_IDLE);
		}

		public Status GetStatus()
		{
			return f_status;
		}

		public bool IsConnecting()
		{
			return f_status == Status.Connecting;
		}

		public bool IsSuccess()
		{
			return f_status == Status.Success;
		}

		public bool IsError()
		{
			return f_status == Status.Error;
		}

		public bool IsTimeOut()
		{
			return f_status == Status.TimeOut;
		}

		public string GetErrorMessage()
		{
			if(f_www != null)
				return f_www.error;

			return null;
		}

		/// <summary>
		/// Returns a truncated percentage from 0 to 100, for example 0.999 gives 99. It returns 0
		/// when no WWW exists.
		/// </summary>
		public int GetDownloadProgress()
		{
			if(f_www != null)
				return (int)(f_www.progress * 100);
			
			return 0;
		}

		public int GetUploadProgress()
		{
			if(f_www != null)
				return (int)(f_www.uploadProgress * 100);
			
			return 0;
		}

		public byte[] GetData()
		{
			if(f_www != null)
				return f_www.bytes;
			
			return null;
		}

		public string GetDataToText()
		{
			if(f_www != null)
				return f_www.text;

			return null;
		}

		public Texture2D GetDataToTexture()
		{
			if(f_www != null)
				return f_www.texture;
			
			return null;
		}

		public static string encodeURL(string url)
		{
			return WWW.EscapeURL(url);
		}
	}
}
