using UnityEngine;

namespace Evlelia {

	// company splash: shows the logo (Main's splash object), keeps it up for a minimum time, then fades out.
	public class CI : Task
	{
		private const int PHASE_SHOW = 0;
		private const int PHASE_WAIT = 1;
		private const int PHASE_FADE = 2;

		private const int WAIT_SECONDS = 2;		// the logo stays up at least this long.
		private const int FADE_TIME = 15;		// frames.

		private GameObject f_splash = null;

		public override void OnAwake()
		{
			SetName("CI");
		}

		public override void OnStart()
		{
			Main main = GetParentTask() as Main;
			f_splash = (main != null) ? main.m_splashGO : null;
			if(f_splash != null)
				f_splash.SetActive(true);

			DebugPrint("logo shown.");
			SetPhase(PHASE_WAIT);
		}

		public override void OnUpdate()
		{
			if(GetPhase() == PHASE_FADE && GetPhaseTime() >= FADE_TIME) {
				if(f_splash != null && f_splash.activeSelf)
					f_splash.SetActive(false);

				DebugPrint("logo faded out.");
				Exit(1);
			}
		}

		public bool IsShow()
		{
			// True from OnStart on, because OnStart moves the phase straight to wait.
			return GetPhase() != PHASE_SHOW;
		}

		public bool IsWaitCompleted()
		{
			// The wait is counted in frames: 2 seconds at 30 fps is 60.
			return GetPhase() == PHASE_FADE || (GetPhase() == PHASE_WAIT && GetPhaseTime() >= WAIT_SECONDS * systemConfig.fps);
		}

		// called every frame by Main: starts the fade once.
		public void StartExit()
		{
			// The phase check makes repeated calls no-ops once fading has begun.
			if(GetPhase() == PHASE_WAIT)
				SetPhase(PHASE_FADE);
		}
	}
}
