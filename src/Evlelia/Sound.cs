/*
 * Routes all game audio through one Sound component that owns three channel groups: Stream with
 * two channels, Effect with eight, and Voice, which reuses Effect. Each group creates one
 * StreamSound or WaveSound child per channel, and each child adds its own AudioSource in OnStart
 * and sets that source's volume as the product of four stored factors. Group methods take a
 * Channel value, ignore any value outside the array, and forward to that child. Sound checks
 * UtilityPlugin.IsMusicPlaying on every late update and drives the system factor of all groups to
 * 0 while external music plays, restoring saved values afterwards. OnSuspend mutes at once and
 * holds the mute for ten late updates before checking again.
 */
using System.Runtime.InteropServices;
using UnityEngine;

namespace Evlelia
{
	public class Sound : Object
	{
		/// <summary>
		/// The Sound component and its own GameObject named "Sound" are created when the Sound type
		/// is initialized, and GetInstance returns this same object.
		/// </summary>
		private static Sound f_instance = new GameObject("Sound").AddComponent(typeof(Sound)) as Sound;

		/// <summary>
		/// Number of OnLateUpdate calls during which OnSuspend keeps every group muted before the
		/// external-music check runs again.
		/// </summary>
		private const int FORCE_MUTE_TIME = 10;

		public Sound.Stream stream;
		public Sound.Effect effect;
		public Sound.Voice voice;

		/// <summary>
		/// Volumes saved just before a forced mute and written back when it ends. They start at 1,
		/// so a mute already in force at OnStart restores to full volume.
		/// </summary>
		private float f_tempStreamVolume = 1f;
		private float f_tempEffectVolume = 1f;
		private float f_tempVoiceVolume = 1f;
		/// <summary>
		/// Holds what the last check saw. OnLateUpdate compares against it so volumes are saved
		/// only when music starts and restored only when it stops.
		/// </summary>
		private bool f_musicPlaying;
		/// <summary>
		/// Countdown started by OnSuspend; 0 means no countdown is running.
		/// </summary>
		private int f_forceMuteTime;
		private UnityEngine.Camera f_targetCamera;
		/// <summary>
		/// Name table indexed by the int overloads of the groups' Play, PlayRepeat and PlayOneShot
		/// methods.
		/// </summary>
		private string[] f_soundNames;

		//======================================
		// Constructor/Destructor
		//======================================
		private Sound()
		{
		}

		//======================================
		// Public method
		//======================================
		public static Sound GetInstance()
		{
			return f_instance;
		}
		/// <summary>
		/// Attaches a Stream, an Effect and a Voice component, each to its own new GameObject, and
		/// parents each under this Sound. Each group builds its channel objects in its own OnAwake.
		/// </summary>
		public override void OnAwake()
		{
			SetName("Sound");

			// サブオブジェクトの作成
			GameObject streamObject = new GameObject();
			stream = streamObject.AddComponent(typeof(Sound.Stream)) as Sound.Stream;
			stream.SetParent(this);
			GameObject effectObject = new GameObject();
			effect = effectObject.AddComponent(typeof(Sound.Effect)) as Sound.Effect;
			effect.SetParent(this);
			GameObject voiceObject = new GameObject();
			voice = voiceObject.AddComponent(typeof(Sound.Voice)) as Sound.Voice;
			voice.SetParent(this);
		}
		/// <summary>
		/// If external music is already playing at start, all three groups are muted at once. The
		/// saved volumes keep their initial 1.
		/// </summary>
		public override void OnStart()
		{
			// 外部で再生中かチェック
			if(UtilityPlugin.IsMusicPlaying() == true)
			{
				f_musicPlaying = true;

				// サウンドを強制的にミュートする
				stream.SetSystemVolume(0f);
				effect.SetSystemVolume(0f);
				voice.SetSystemVolume(0f);
			}
		}
		public override void OnUpdate()
		{
		}
		public override void OnLateUpdate()
		{
			// While an OnSuspend countdown runs, the normal check is skipped. On the call that
			// takes it to 0, music state is read again and the groups either stay muted or get
			// their saved volumes back. For example, after OnSuspend sets 10, the tenth call
			// decrements to 0 and rechecks.
			if(f_forceMuteTime > 0)
			{
				if(--f_forceMuteTime <= 0)
				{
					// 再チェック
					if(UtilityPlugin.IsMusicPlaying() == true)
					{
						// 再生中ならミュート状態へ
						stream.SetSystemVolume(0f);
						effect.SetSystemVolume(0f);
						voice.SetSystemVolume(0f);
						f_musicPlaying = true;
					}
					else
					{
						// 停止していたら通常状態へ復帰
						stream.SetSystemVolume(f_tempStreamVolume);
						effect.SetSystemVolume(f_tempEffectVolume);
						voice.SetSystemVolume(f_tempVoiceVolume);
						f_musicPlaying = false;
					}
				}
			}
			else
			{
				// 外部で再生中かチェック
				if(UtilityPlugin.IsMusicPlaying() == true)
				{
					// 再生中
					if(f_musicPlaying == false)
					{
						// ミュート直前の音量を記憶しておく
						f_tempStreamVolume = stream.GetSystemVolume();
						f_tempEffectVolume = effect.GetSystemVolume();
						f_tempVoiceVolume = voice.GetSystemVolume();

						// サウンドを強制的にミュートする
						stream.SetSystemVolume(0f);
						effect.SetSystemVolume(0f);
						voice.SetSystemVolume(0f);
					}
					// The flag is set on every call that sees music, but the save and mute above
					// run only when it was false. That keeps the muted 0 from overwriting the
					// saved volumes on later calls.
					f_musicPlaying = true;
				}
				else
				{
					// 停止中
					if(f_musicPlaying == true)
					{
						// 記憶しておいた音量に復帰させる
						stream.SetSystemVolume(f_tempStreamVolume);
						effect.SetSystemVolume(f_tempEffectVolume);
						voice.SetSystemVolume(f_tempVoiceVolume);
					}
					// Restoring runs only when the flag changes from playing to stopped, so system
					// volumes changed elsewhere while no music plays are not reset on each call.
					f_musicPlaying = false;
				}
			}
		}
		/// <summary>
		/// Mutes every group and starts the countdown. Volumes are saved only when no countdown is
		/// running and no external music plays, so a suspend during an existing mute does not store
		/// 0 over the saved values. A second call during a countdown restarts it at 10.
		/// </summary>
		public override void OnSuspend()
		{
			if(f_forceMuteTime == 0 && UtilityPlugin.IsMusicPlaying() == false)
			{
				// ミュート直前の音量を記憶しておく
				f_tempStreamVolume = stream.GetSystemVolume();
				f_tempEffectVolume = effect.GetSystemVolume();
				f_tempVoiceVolume = voice.GetSystemVolume();
			}

			// サウンドを強制的にミュートする
			stream.SetSystemVolume(0f);
			effect.SetSystemVolume(0f);
			voice.SetSystemVolume(0f);
			f_forceMuteTime = FORCE_MUTE_TIME;
		}

		/// <summary>
		/// Stores the camera that GetTargetCamera returns; null is allowed.
		/// </summary>
		public void SetTargetCamera(UnityEngine.Camera targetCamera)
		{
			f_targetCamera = targetCamera;
		}
		public UnityEngine.Camera GetTargetCamera()
		{
			return f_targetCamera;
		}
		/// <summary>
		/// Keeps the caller's array reference, so later changes to that array are seen by the
		/// int-overload plays. A null table makes those plays do nothing.
		/// </summary>
		public void SetSoundName(string[] soundNames)
		{
			f_soundNames = soundNames;
		}


		// ストリームサウンド
		public class Stream : Object
		{
			// オブジェクト格納型
			private StreamSound[] f_streamSounds = new StreamSound[(int)Channel.Num];
			/// <summary>
			/// Group-level copies kept for the getters; each channel also stores its own master and
			/// system factor.
			/// </summary>
			private float f_masterVolume = 1f;
			private float f_systemVolume = 1f;

			//======================================
			// Enum
			//======================================
			public enum Channel
			{
				/// <summary>
				/// Error passed as the channel means "pick a free channel", and Error returned
				/// means nothing played. Num equals the channel count, 2, and sizes the channel
				/// array.
				/// </summary>
				Error = -1,
				A,
				B,
				Num
			}

			//======================================
			// Constructor/Destructor
			//======================================
			public Stream()
			{
			}

			//======================================
			// Public method
			//======================================
			public override void OnAwake()
			{
				SetName("Stream");
				SetDebugLogGroup(DebugLogGroup.Sound);

				// オブジェクト格納用配列作成

				f_streamSounds = new StreamSound[(int)Channel.Num];

				// サブオブジェクトの作成
				for(int i = 0; i < (int)Channel.Num; ++i)
				{
					// One GameObject with a StreamSound per channel, parented under this group;
					// the array index equals the Channel value.
					GameObject g = new GameObject();
					f_streamSounds[i] = g.AddComponent(typeof(StreamSound)) as StreamSound;
					f_streamSounds[i].SetParent(this);
				}
			}
			/// <summary>
			/// Passing loop as true maps to repeatCount -1, which SoundObject.Play turns into
			/// AudioSource looping. Passing it as false maps to 0, a single play.
			/// </summary>
			public Channel Play(string soundName, float fadeTime = 0F, bool loop = false, int priority = 0, float volume = 1F, float pitch = 1F, float startOffset = 0F, Channel channel = Channel.Error)
			{
				return PlayRepeat(soundName, fadeTime, loop ? -1 : 0, priority, volume, pitch, startOffset, channel);
			}
			/// <summary>
			/// Resolves the number through the parent's Sound name table. Returns Error without
			/// playing when the parent has no Sound or no table was set. soundNo must be a valid
			/// index into the table.
			/// </summary>
			public Channel Play(int soundNo, float fadeTime = 0F, bool loop = false, int priority = 0, float volume = 1F, float pitch = 1F, float startOffset = 0F, Channel channel = Channel.Error)
			{
				Sound sound = GetParent().GetComponent(typeof(Sound)) as Sound;
				if(sound != null && sound.f_soundNames != null)
				{
					return Play(sound.f_soundNames[soundNo], fadeTime, loop, priority, volume, pitch, startOffset, channel);
				}
				return Channel.Error;
			}
			/// <summary>
			/// With channel Error, the first channel not reported playing is chosen, A before B. If
			/// both are busy the channel stays Error and nothing plays. A missing resource logs an
			/// error but still returns the chosen channel, so a valid result does not prove that
			/// playback started.
			/// </summary>
			public Channel PlayRepeat(string soundName, float fadeTime = 0F, int repeatCount = 0, int priority = 0, float volume = 1F, float pitch = 1F, float startOffset = 0F, Channel channel = Channel.Error)
			{
				if(channel == Channel.Error)
				{
					for(int i = (int)Channel.Num, j = 0; j < i; ++j)
					{
						if(f_streamSounds[j].IsPlaying() == false)
						{
							channel = (Channel)j;
							break;
						}
					}
				}
				// Any value outside 0 to Num-1, including Error, is ignored here and in every
				// per-channel method below. The getters then return false, 0 or 0f.
				if(((int)channel >= 0) && ((int)channel < (int)Channel.Num))
				{
					RsSound rsSound = resource.GetRsSound(soundName);
					if(rsSound != null)
					{
						f_streamSounds[(int)channel].Play(rsSound.GetAudioClip(), fadeTime, repeatCount, priority, volume, pitch, startOffset);
					}
					else
					{
						this.DebugError("[ERROR] File is not loaded! <" + soundName + ">");
					}
				}
				return channel;
			}
			/// <summary>
			/// A fadeTime of 0 stops at once. A positive fadeTime fades to 0, and with FadeMode.Out
			/// the clip keeps playing silently instead of stopping.
			/// </summary>
			public void Stop(Channel channel, float fadeTime = 0F, SoundObject.FadeMode fadeMode = SoundObject.FadeMode.OutStop)
			{
				if(((int)channel >= 0) && ((int)channel < (int)Channel.Num))
				{
					f_streamSounds[(int)channel].Stop(fadeTime, fadeMode);
				}
			}
			public void StopAll(float fadeTime = 0F, SoundObject.FadeMode fadeMode = SoundObject.FadeMode.OutStop)
			{
				for(int i = 0; i < (int)Channel.Num; ++i)
				{
					Stop((Channel)i, fadeTime, fadeMode);
				}
			}
			/// <summary>
			/// A channel also counts as playing between repeats, while its remaining repeat count
			/// is above 0.
			/// </summary>
			public bool IsPlaying(Channel channel)
			{
				if(((int)channel >= 0) && ((int)channel < (int)Channel.Num))
				{
					return f_streamSounds[(int)channel].IsPlaying();
				}
				return false;
			}
			/// <summary>
			/// Unpausing resumes only a channel whose pause was recorded by SoundObject.Pause.
			/// </summary>
			public void Pause(Channel channel, bool paused)
			{
				if(((int)channel >= 0) && ((int)channel < (int)Channel.Num))
				{
					f_streamSounds[(int)channel].Pause(paused);
				}
			}
			public void PauseAll(bool paused)
			{
				for(int i = 0; i < (int)Channel.Num; ++i)
				{
					Pause((Channel)i, paused);
				}
			}
			public bool IsPausing(Channel channel)
			{
				if(((int)channel >= 0) && ((int)channel < (int)Channel.Num))
				{
					return f_streamSounds[(int)channel].IsPausing();
				}
				return false;
			}
			/// <summary>
			/// Overwrites the master factor on every channel. The audible volume is channel volume
			/// × offset × master × system; for example 0.5 × 0.8 × 0.5 × 1 = 0.2.
			/// </summary>
			public void SetMasterVolume(float volume)
			{
				f_masterVolume = volume;
				for(int i = 0; i < (int)Channel.Num; ++i)
				{
					f_streamSounds[i].SetMasterVolume(volume);
				}
			}
			public float GetMasterVolume()
			{
				return f_masterVolume;
			}
			/// <summary>
			/// Sound uses this for muting (0) and restoring. Because the factor multiplies in, each
			/// channel's own volume and offset are kept and come back unchanged.
			/// </summary>
			public void SetSystemVolume(float volume)
			{
				f_systemVolume = volume;
				for(int i = 0; i < (int)Channel.Num; ++i)
				{
					f_streamSounds[i].SetSystemVolume(volume);
				}
			}
			public float GetSystemVolume()
			{
				return f_systemVolume;
			}
			/// <summary>
			/// A positive fadeTime starts a ramp from the channel's current volume, applied over
			/// later OnLateUpdate calls.
			/// </summary>
			public void SetVolume(Channel channel, float volume, float fadeTime = 0f)
			{
				if(((int)channel >= 0) && ((int)channel < (int)Channel.Num))
				{
					f_streamSounds[(int)channel].SetVolume(volume, fadeTime);
				}
			}
			public float GetVolume(Channel channel)
			{
				if(((int)channel >= 0) && ((int)channel < (int)Channel.Num))
				{
					return f_streamSounds[(int)channel].GetVolume();
				}
				return 0f;
			}
			/// <summary>
			/// The offset is a separate factor from the channel volume, so it survives Play, which
			/// resets only the channel volume.
			/// </summary>
			public void SetOffsetVolume(Channel channel, float volume)
			{
				if(((int)channel >= 0) && ((int)channel < (int)Channel.Num))
				{
					f_streamSounds[(int)channel].SetOffsetVolume(volume);
				}
			}
			public float GetOffsetVolume(Channel channel)
			{
				if(((int)channel >= 0) && ((int)channel < (int)Channel.Num))
				{
					return f_streamSounds[(int)channel].GetOffsetVolume();
				}
				return 0f;
			}
			public void SetPitch(Channel channel, float pitch)
			{
				if(((int)channel >= 0) && ((int)channel < (int)Channel.Num))
				{
					f_streamSounds[(int)channel].SetPitch(pitch);
				}
			}
			public float GetPitch(Channel channel)
			{
				if(((int)channel >= 0) && ((int)channel < (int)Channel.Num))
				{
					return f_streamSounds[(int)channel].GetPitch();
				}
				return 0f;
			}
			public void SetPriority(Channel channel, int priority)
			{
				if(((int)channel >= 0) && ((int)channel < (int)Channel.Num))
				{
					f_streamSounds[(int)channel].SetPriority(priority);
				}
			}
			public int GetPriority(Channel channel)
			{
				if(((int)channel >= 0) && ((int)channel < (int)Channel.Num))
				{
					return f_streamSounds[(int)channel].GetPriority();
				}
				return 0;
			}
		}


		// 効果音用サウンド
		public class Effect : Object
		{
			// オブジェクト格納型
			private WaveSound[] f_waveSounds = new WaveSound[(int)Channel.Num];
			private float f_masterVolume = 1f;
			private float f_systemVolume = 1f;

			//======================================
			// Enum
			//======================================
			public enum Channel
			{
				/// <summary>
				/// A to G plus OneShot, the channel that PlayOneShot always uses; Num is 8.
				/// </summary>
				Error = -1,
				A,
				B,
				C,
				D,
				E,
				F,
				G,
				OneShot,
				Num
			}
			private enum Limit
			{
				/// <summary>
				/// Automatic selection in PlayRepeat scans only the first six channels, A to F. G
				/// and OneShot play only when named explicitly.
				/// </summary>
				PlayChannelMax = 6
			}

			//======================================
			// Constructor/Destructor
			//======================================
			public Effect()
			{
			}

			//======================================
			// Public method
			//======================================
			public override void OnAwake()
			{
				SetName("Effect");
				SetDebugLogGroup(DebugLogGroup.Sound);

				// サブオブジェクトの作成
				for(int i = 0; i < (int)Channel.Num; ++i)
				{
					GameObject g = new GameObject();
					// One WaveSound per Channel value, including OneShot, stored at the index
					// equal to that value.
					f_waveSounds[i] = g.AddComponent(typeof(WaveSound)) as WaveSound;
					f_waveSounds[i].SetParent(this);
				}
			}
			public Channel Play(string soundName, float fadeTime = 0F, bool loop = false, int priority = 0, float volume = 1F, float pitch = 1F, float startOffset = 0F, Channel channel = Channel.Error)
			{
				return PlayRepeat(soundName, fadeTime, loop ? -1 : 0, priority, volume, pitch, startOffset, channel);
			}
			public Channel Play(int soundNo, float fadeTime = 0F, bool loop = false, int priority = 0, float volume = 1F, float pitch = 1F, float startOffset = 0F, Channel channel = Channel.Error)
			{
				Sound sound = GetParent().GetComponent(typeof(Sound)) as Sound;
				if(sound != null && sound.f_soundNames != null)
				{
					return Play(sound.f_soundNames[soundNo], fadeTime, loop, priority, volume, pitch, startOffset, channel);
				}
				return Channel.Error;
			}
			/// <summary>
			/// Uses the same rule as Stream but searches only A to F. When all six are busy it
			/// returns Error without playing, even if G is free.
			/// </summary>
			public Channel PlayRepeat(string soundName, float fadeTime = 0F, int repeatCount = 0, int priority = 0, float volume = 1f, float pitch = 1F, float startOffset = 0F, Channel channel = Channel.Error)
			{
				if(channel == Channel.Error)
				{
					for(int i = (int)Limit.PlayChannelMax, j = 0; j < i; ++j)
					{
						if(f_waveSounds[j].IsPlaying() == false)
						{
							channel = (Channel)j;
							break;
						}
					}
				}
				if(((int)channel >= 0) && ((int)channel < (int)Channel.Num))
				{
					RsSound rsSound = resource.GetRsSound(soundName);
					if(rsSound != null)
					{
						f_waveSounds[(int)channel].Play(rsSound.GetAudioClip(), fadeTime, repeatCount, priority, volume, pitch, startOffset);
					}
					else
					{
						this.DebugError("[ERROR] File is not loaded! <" + soundName + ">");
					}
				}
				return channel;
			}
			/// <summary>
			/// Name-table form of PlayRepeat; returns Error when the parent has no Sound or no
			/// table.
			/// </summary>
			public Channel PlayRepeat(int soundNo, float fadeTime = 0F, int repeatCount = 0, int priority = 0, float volume = 1f, float pitch = 1F, float startOffset = 0F, Channel channel = Channel.Error)
			{
				Sound sound = GetParent().GetComponent(typeof(Sound)) as Sound;
				if(sound != null && sound.f_soundNames != null)
				{
					return PlayRepeat(sound.f_soundNames[soundNo], fadeTime, repeatCount, priority, volume, pitch, startOffset, channel);
				}
				return Channel.Error;
			}
			public void Stop(Channel channel, float fadeTime = 0F, SoundObject.FadeMode fadeMode = SoundObject.FadeMode.OutStop)
			{
				if(((int)channel >= 0) && ((int)channel < (int)Channel.Num))
				{
					f_waveSounds[(int)channel].Stop(fadeTime, fadeMode);
				}
			}
			public void StopAll(float fadeTime = 0F, SoundObject.FadeMode fadeMode = SoundObject.FadeMode.OutStop)
			{
				for(int i = 0; i < (int)Channel.Num; ++i)
				{
					Stop((Channel)i, fadeTime, fadeMode);
				}
			}
			public bool IsPlaying(Channel channel)
			{
				if(((int)channel >= 0) && ((int)channel < (int)Channel.Num))
				{
					return f_waveSounds[(int)channel].IsPlaying();
				}
				return false;
			}
			public void Pause(Channel channel, bool paused)
			{
				if(((int)channel >= 0) && ((int)channel < (int)Channel.Num))
				{
					f_waveSounds[(int)channel].Pause(paused);
				}
			}
			public void PauseAll(bool paused)
			{
				for(int i = 0; i < (int)Channel.Num; ++i)
				{
					Pause((Channel)i, paused);
				}
			}
			public bool IsPausing(Channel channel)
			{
				if(((int)channel >= 0) && ((int)channel < (int)Channel.Num))
				{
					return f_waveSounds[(int)channel].IsPausing();
				}
				return false;
			}
			/// <summary>
			/// Does nothing if the parent has no Sound or no name table.
			/// </summary>
			public void PlayOneShot(int soundNo, int priority = 0, float volume = 1f, float pitch = 1f, float startOffset = 0f)
			{
				Sound sound = GetParent().GetComponent(typeof(Sound)) as Sound;
				if(sound != null && sound.f_soundNames != null)
				{
					PlayOneShot(sound.f_soundNames[soundNo], priority, volume, pitch, startOffset);
				}
			}
			/// <summary>
			/// Always uses the OneShot channel. SoundObject.PlayOneShot calls
			/// AudioSource.PlayOneShot, so overlapping clips can sound together there, and each
			/// call resets that channel's priority, volume and pitch.
			/// </summary>
			public void PlayOneShot(string soundName, int priority = 0, float volume = 1f, float pitch = 1f, float startOffset = 0f)
			{
				RsSound rsSound = resource.GetRsSound(soundName);
				if(rsSound != null)
				{
					f_waveSounds[(int)Channel.OneShot].PlayOneShot(rsSound.GetAudioClip(), priority, volume, pitch, startOffset);
				}
				else
				{
					this.DebugError("[ERROR] File is not loaded! <" + soundName + ">");
				}
			}
			public void SetMasterVolume(float volume)
			{
				f_masterVolume = volume;
				for(int i = 0; i < (int)Channel.Num; ++i)
				{
					f_waveSounds[i].SetMasterVolume(volume);
				}
			}
			public float GetMasterVolume()
			{
				return f_masterVolume;
			}
			public void SetSystemVolume(float volume)
			{
				f_systemVolume = volume;
				for(int i = 0; i < (int)Channel.Num; ++i)
				{
					f_waveSounds[i].SetSystemVolume(volume);
				}
			}
			public float GetSystemVolume()
			{
				return f_systemVolume;
			}
			public void SetVolume(Channel channel, float volume, float fadeTime = 0f)
			{
				if(((int)channel >= 0) && ((int)channel < (int)Channel.Num))
				{
					f_waveSounds[(int)channel].SetVolume(volume, fadeTime);
				}
			}
			public float GetVolume(Channel channel)
			{
				if(((int)channel >= 0) && ((int)channel < (int)Channel.Num))
				{
					return f_waveSounds[(int)channel].GetVolume();
				}
				return 0f;
			}
			public void SetOffsetVolume(Channel channel, float volume)
			{
				if(((int)channel >= 0) && ((int)channel < (int)Channel.Num))
				{
					f_waveSounds[(int)channel].SetOffsetVolume(volume);
				}
			}
			public float GetOffsetVolume(Channel channel)
			{
				if(((int)channel >= 0) && ((int)channel < (int)Channel.Num))
				{
					return f_waveSounds[(int)channel].GetOffsetVolume();
				}
				return 0f;
			}
			public void SetPitch(Channel channel, float pitch)
			{
				if(((int)channel >= 0) && ((int)channel < (int)Channel.Num))
				{
					f_waveSounds[(int)channel].SetPitch(pitch);
				}
			}
			public float GetPitch(Channel channel)
			{
				if(((int)channel >= 0) && ((int)channel < (int)Channel.Num))
				{
					return f_waveSounds[(int)channel].GetPitch();
				}
				return 0f;
			}
			public void SetPriority(Channel channel, int priority)
			{
				if(((int)channel >= 0) && ((int)channel < (int)Channel.Num))
				{
					f_waveSounds[(int)channel].SetPriority(priority);
				}
			}
			public int GetPriority(Channel channel)
			{
				if(((int)channel >= 0) && ((int)channel < (int)Channel.Num))
				{
					return f_waveSounds[(int)channel].GetPriority();
				}
				return 0;
			}
		}

		// ボイス用サウンド
		public class Voice : Sound.Effect
		{
			//======================================
			// Constructor/Destructor
			//======================================
			public Voice()
			{
			}

			//======================================
			// Public method
			//======================================
			public override void OnAwake()
			{
				// Builds the same eight channels as Effect; the SetName after it replaces the name
				// Effect set.
				base.OnAwake();

				SetName("Voice");
			}
		}
	} // Sound

	/// <summary>
	/// Base channel object wrapping one AudioSource. It keeps the volume factors, fade state,
	/// repeat count and pause flag, and applies them to the source.
	/// </summary>
	abstract public class SoundObject : Object
	{
		//======================================
		// Enum
		//======================================
		public enum FadeMode
		{
			/// <summary>
			/// In and Out only change volume, OutStop also stops playback when the fade ends, and
			/// None means no fade is active.
			/// </summary>
			None,
			In,
			Out,
			OutStop,
		}

		//======================================
		// Variable
		//======================================
		protected bool f_paused;

		/// <summary>
		/// Fade state read by OnLateUpdate: volume moves linearly from start to end over f_fadeTime
		/// seconds, while f_lapsedTime gathers frame delta time.
		/// </summary>
		protected FadeMode f_fadeMode;
		protected float f_fadeStartVolume;
		protected float f_fadeEndVolume;
		protected float f_fadeTime;
		protected float f_lapsedTime;

		protected string f_originalName;

		protected bool f_forcePaused;

		/// <summary>
		/// Set once OnStart has added the AudioSource. Each method that touches f_audio checks it,
		/// so calls made earlier leave the source alone and getters return defaults.
		/// </summary>
		protected bool f_audioSourceAdded;

		// オーディオソース
		protected AudioSource f_audio;
		/// <summary>
		/// Remaining extra plays: OnLateUpdate replays while the count is positive, 0 means none
		/// are left, and -1 marks a looping clip.
		/// </summary>
		protected int f_repeatCount;

		// 設定された音量（グループ内の個別の音量を管理）
		protected float f_volume = 1f;

		// コントローラでセットされた補正音量（グループ間の連動を管理）
		protected float f_offsetVolume = 1f;

		// マスター音量（ゲームで一律に調整するために使用）
		protected float f_masterVolume = 1f;

		// システム音量（動画再生や OS の通知のために一時的にミュートさせるために使用）
		protected float f_systemVolume = 1f;

		//======================================
		// Constructor/Destructor
		//======================================
		protected SoundObject()
		{
		}

		//======================================
		// Public method
		//======================================
		public override void OnAwake()
		{
			SetName("SoundObject");
		}
		/// <summary>
		/// The source is added here, so volume factors set before this point live only in fields
		/// until Init's UpdateVolume applies them.
		/// </summary>
		public override void OnStart()
		{
			// オーディオソースコンポーネントの作成
			f_audio = base.gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
			f_audioSourceAdded = true;

			Init();
		}
		public override void OnLateUpdate()
		{
			// Replays a finished clip and counts down. The paused check keeps a paused source,
			// which reports not playing, from restarting. For example, repeatCount 2 gives the
			// first play plus two replays.
			if(f_repeatCount > 0 && f_audio.isPlaying == false && f_paused == false)
			{
				f_repeatCount--;
				f_audio.Play();
			}

			// ボリュームのフェード更新
			switch(f_fadeMode)
			{
				case FadeMode.In:
					f_lapsedTime += UnityEngine.Time.deltaTime;
					if(f_lapsedTime < f_fadeTime)
					{
						// Linear ramp: with start 0, end 0.6, fadeTime 2 and 0.5 s elapsed, this
						// gives 0 + 0.3 × 0.5 = 0.15. SetVolume gets no fadeTime here, so it
						// writes f_volume directly instead of starting a new fade.
						SetVolume(f_fadeStartVolume + ((f_fadeEndVolume - f_fadeStartVolume) / f_fadeTime) * f_lapsedTime);
					}
					else
					{
						// Once elapsed time reaches fadeTime the end volume is set exactly, so the
						// last frame's step cannot overshoot.
						SetVolume(f_fadeEndVolume);
						f_fadeMode = FadeMode.None;
					}
					break;

				case FadeMode.Out:
				case FadeMode.OutStop:
					f_lapsedTime += UnityEngine.Time.deltaTime;
					if(f_lapsedTime < f_fadeTime)
					{
						// The fade-in ramp run downward: with start 0.8, end 0, fadeTime 2 and 1 s
						// elapsed, this gives 0.8 - 0.4 × 1 = 0.4.
						SetVolume(f_fadeStartVolume - ((f_fadeStartVolume - f_fadeEndVolume) / f_fadeTime) * f_lapsedTime);
					}
					else
					{
						if(f_fadeMode == FadeMode.OutStop)
						{
							// OutStop clears the remaining repeats and stops the source. The
							// volume then stays at the end value, 0 after a Stop fade, until the
							// next Play sets it.
							Stop(0, FadeMode.OutStop);
						}
						SetVolume(f_fadeEndVolume);
						f_fadeMode = FadeMode.None;
					}
					break;
			}
		}

		/// <summary>
		/// Resets the source to a clipless, non-looping, centred 2D state at pitch 1, then
		/// reapplies the stored volume factors. Does nothing before OnStart.
		/// </summary>
		public void Init()
		{
			if(f_audioSourceAdded == true)
			{
				f_audio.clip = null;
				f_audio.volume = 1f;
				f_audio.pitch = 1f;
				f_audio.loop = false;
				f_audio.priority = 0;
				f_audio.spatialBlend = 0f;
				f_audio.panStereo = 0f;
				// 空間設定
				UnityEngine.Camera targetCamera = sound.GetTargetCamera();
				if(targetCamera != null)
				{
					// Distances follow the camera's clip planes only when GetTargetCamera returns
					// a camera; otherwise the source keeps its current distances.
					f_audio.minDistance = targetCamera.nearClipPlane;
					f_audio.maxDistance = targetCamera.farClipPlane;
				}
				// 音量を反映させる
				UpdateVolume();
			}
		}

		/// <summary>
		/// サウンドの再生
		/// </summary>
		/// <param name="audioClip">		サウンドファイル </param>
		/// <param name="fadeTime">			フェードインの秒数 </param>
		/// <param name="repeatCount">		ループ数。-1で無限ループ </param>
		/// <param name="priority">			優先度 </param>
		/// <param name="volume">			ボリューム(0f〜1f) </param>
		virtual public void Play(AudioClip audioClip, float fadeTime = 0F, int repeatCount = 0, int priority = 0, float volume = 1F, float pitch = 1F, float startOffset = 0f)
		{
			if(f_audioSourceAdded == true)
			{
				SetPriority(priority);
				SetVolume(volume);
				SetPitch(pitch);

				if(fadeTime > 0F)
				{
					f_fadeMode = FadeMode.In;
					f_fadeStartVolume = 0;
					// The requested volume was stored just above so the fade can read it as its
					// target. The audible volume then drops to 0 for the ramp.
					f_fadeEndVolume = GetVolume();
					f_lapsedTime = 0F;
					f_fadeTime = fadeTime;

					// 音量を初期化
					SetVolume(0f);
				}
				else
				{
					f_fadeMode = FadeMode.None;
					f_fadeTime = 0;
				}

				f_repeatCount = repeatCount;

				// オーディオソースに対してファイルを設定
				f_audio.clip = audioClip;
				// With repeatCount -1 the AudioSource loops by itself. With 0 or more it plays
				// once, and OnLateUpdate handles any further plays.
				f_audio.loop = (repeatCount >= 0) ? false : true;
				// startOffset is a position in seconds into the clip.
				f_audio.time = startOffset;

				// 再生開始
				f_audio.Play();

				// 項目名を再生中のサウンドファイル名ベースへ変更
				SetName(audioClip.name);
			}
		}

		/// <summary>
		/// Reports playing while repeats remain, covering the gap between the end of one play and
		/// OnLateUpdate's replay. With -1 it relies on the looping source.
		/// </summary>
		virtual public bool IsPlaying()
		{
			if(f_audioSourceAdded == true)
			{
				return (f_repeatCount > 0) ? true : f_audio.isPlaying;
			}
			return false;
		}

		/// <summary>
		/// サウンドの停止
		/// </summary>
		/// <param name="fadeTime">			フェードアウトの秒数 </param>
		/// <param name="fadeMode">			フェードアウト後に停止状態にするかどうか </param>
		virtual public void Stop(float fadeTime = 0F, FadeMode fadeMode = FadeMode.OutStop)
		{
			// A positive fadeTime only arms the fade: with OutStop, repeats are cleared and the
			// source stopped when the fade completes. A fadeTime of 0 stops at once whatever
			// fadeMode is.
			if(f_audioSourceAdded == true)
			{
				if(fadeTime > 0F)
				{
					f_fadeMode = fadeMode;
					f_fadeStartVolume = GetVolume();
					f_fadeEndVolume = 0F;
					f_lapsedTime = 0F;
					f_fadeTime = fadeTime;
				}
				else
				{
					f_repeatCount = 0;
					f_audio.Stop();
				}
			}
		}

		/// <summary>
		/// The pause is recorded in f_paused so OnLateUpdate does not treat the paused source as
		/// finished. Unpausing calls Play only if a pause was recorded.
		/// </summary>
		virtual public void Pause(bool paused)
		{
			if(f_audioSourceAdded == true)
			{
				if(paused == true)
				{
					f_paused = true;
					f_audio.Pause();
				}
				else
				{
					if(f_paused == true)
					{
						f_paused = false;
						f_audio.Play();
					}
				}
			}
		}

		virtual public bool IsPausing()
		{
			return f_paused;
		}

		/// <summary>
		/// Clears the source's clip and leaves f_repeatCount and fade state as they are;
		/// audioClip's name is read, so it must not be null.
		/// </summary>
		virtual public void PlayOneShot(AudioClip audioClip, int priority = 0, float volume = 1f, float pitch = 1f, float startOffset = 0f)
		{
			if(f_audioSourceAdded == true)
			{
				SetPriority(priority);
				SetVolume(volume);
				SetPitch(pitch);

				// オーディオソースに対してファイルを設定
				f_audio.clip = null;
				f_audio.loop = false;
				f_audio.time = startOffset;

				// 再生開始
				f_audio.PlayOneShot(audioClip);

				// 項目名を再生中のサウンドファイル名ベースへ変更
				SetName(audioClip.name);
			}
		}

		/// <summary>
		/// The direction comes from comparing with the current f_volume: 0.8 to 0.3 is Out, while
		/// 0.3 to 0.8 or equal values is In. Both ramps end on the target. With no fadeTime the
		/// value applies at once.
		/// </summary>
		virtual public void SetVolume(float volume, float fadeTime = 0f)
		{
			if(fadeTime > 0F)
			{
				f_fadeMode = (f_volume > volume) ? FadeMode.Out : FadeMode.In;
				f_fadeStartVolume = f_volume;
				f_fadeEndVolume = volume;
				f_lapsedTime = 0F;
				f_fadeTime = fadeTime;
			}
			else
			{
				// サウンド付属の音量を設定
				f_volume = volume;

				// 音量を反映させる
				UpdateVolume();
			}
		}
		virtual public float GetVolume()
		{
			return f_volume;
		}

		virtual public void SetOffsetVolume(float volume)
		{
			// コントローラからの補正音量を設定
			f_offsetVolume = volume;

			// 音量を反映させる
			UpdateVolume();
		}
		virtual public float GetOffsetVolume()
		{
			return f_offsetVolume;
		}

		virtual public void SetMasterVolume(float volume)
		{
			// マスター音量を設定
			f_masterVolume = volume;

			// 音量を反映させる
			UpdateVolume();
		}
		virtual public void SetSystemVolume(float volume)
		{
			// システム音量を設定
			f_systemVolume = volume;

			// 音量を反映させる
			UpdateVolume();
		}

		/// <summary>
		/// Any factor at 0 silences the source while the others stay stored, for example 0.5 × 0.8
		/// × 1 × 0 = 0. Before OnStart only the fields change.
		/// </summary>
		virtual public void UpdateVolume()
		{
			if(f_audioSourceAdded == true)
			{
				f_audio.volume = f_volume * f_offsetVolume * f_masterVolume * f_systemVolume;
			}
		}

		virtual public void SetPitch(float pitch)
		{
			if(f_audioSourceAdded == true)
			{
				f_audio.pitch = pitch;
			}
		}
		/// <summary>
		/// Returns 1, AudioSource's default pitch, before the source exists.
		/// </summary>
		virtual public float GetPitch()
		{
			if(f_audioSourceAdded == true)
			{
				return f_audio.pitch;
			}
			return 1f;
		}

		virtual public void SetPriority(int priority)
		{
			if(f_audioSourceAdded == true)
			{
				f_audio.priority = priority;
			}
		}
		virtual public int GetPriority()
		{
			if(f_audioSourceAdded == true)
			{
				return f_audio.priority;
			}
			return 0;
		}
	}

	/// <summary>
	/// Channel type used by Sound.Stream; it differs from SoundObject only in its initial name.
	/// </summary>
	public class StreamSound : SoundObject
	{
		//======================================
		// Constructor/Destructor
		//======================================
		public StreamSound()
		{
		}
		public override void OnAwake()
		{
			SetName("StreamSound");
		}
	}

	/// <summary>
	/// Channel type used by Sound.Effect and Sound.Voice; it differs from SoundObject only in its
	/// initial name.
	/// </summary>
	public class WaveSound : SoundObject
	{
		//======================================
		// Constructor/Destructor
		//======================================
		public WaveSound()
		{
		}
		public override void OnAwake()
		{
			SetName("WaveSound");
		}
	}
}
