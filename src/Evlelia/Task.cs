/*
 * Base class for game tasks that form a parent-child tree, each task on its own GameObject, driven
 * by Unity's Awake, Start, Update and LateUpdate. The first task to awake sets up the shared
 * services; after that, subclasses work through the On* hooks. Static bit masks shared by all
 * tasks switch whole pause groups and back-key groups at once, and each task applies a pause
 * change in its own next LateUpdate. Exit marks a task, exits its children and releases what it
 * owns, and the second LateUpdate that sees the exit destroys the GameObject.
 */
using UnityEngine;

using Boolean		= System.Boolean;
using S8			= System.SByte;
using U8			= System.Byte;
using S16			= System.Int16;
using U16			= System.UInt16;
using S32			= System.Int32;
using U32			= System.UInt32;
using F32			= System.Single;
using F64			= System.Double;
using C8			= System.Char;
using String		= System.String;
using Object		= System.Object;
using Stack			= System.Collections.Stack;
using Queue			= System.Collections.Queue;
using Enumerator	= System.Collections.IEnumerator;
using System;
using System.Collections.Generic;

namespace Evlelia
{
public abstract class Task : Object
{
	/// <summary>
	/// Set at the start of lifecycle callbacks, so code running inside a task's hook can reach that
	/// task through GetCurrentTask.
	/// </summary>
	protected static		Evlelia.Task					f_currentTask					= null;
	/// <summary>
	/// One bit per PauseGroup, shared by all tasks: group C is 1 &lt;&lt; 2 = 0x4. The 27 groups
	/// before Num all fit in the S32.
	/// </summary>
	protected static		S32							f_pauseMask						= 0;
	protected static		S32							f_backKeyMask					= 0;
	/// <summary>
	/// Raised by AddTask and lowered when an exited task destroys its GameObject.
	/// </summary>
	protected static		S32							f_numTask						= 0;
	/// <summary>
	/// Static, so the setup in Awake runs once for the whole run rather than once per task.
	/// </summary>
	protected static		Boolean						f_systemInit					= false;

							public delegate void		EventCallback					( String taskName );

							public enum					PauseGroup
																						{ A
																						, B
																						, C
																						, D
																						, E
																						, F
																						, G
																						, H
																						, I
																						, J
																						, K
																						, L
																						, M
																						, N
																						, O
																						, P
																						, Q
																						, R
																						, S
																						, T
																						, U
																						, V
																						, W
																						, X
																						, Y
																						, Z
																						, System
																						, Num
																						}
							
							public enum					BackKeyGroup
																						{ A
																						, B
																						, C
																						, D
																						, E
																						, F
																						, G
																						, H
																						, I
																						, J
																						, NORMAL
																						, Num
																						};

	protected				Evlelia.Task.PauseGroup		f_pauseGroup					= Evlelia.Task.PauseGroup.A;
	protected				Evlelia.Task.BackKeyGroup	f_backKeyGroup					= Evlelia.Task.BackKeyGroup.A;
	
	protected				Evlelia.Task					f_parentTask					= null;
	protected				List<Evlelia.Task>			f_childList						= new List<Evlelia.Task>();
	protected				Boolean						f_paused						= false;
	
	protected				System.Object[]				f_args;

	protected				S32							f_phase							= 0;
	protected				S32							f_lastPhase						= 0;
	protected				S32							f_phaseTime						= 0;
	protected				S32							f_lastPhaseTime					= 0;
	protected				S32							f_aliveTime						= 0;
	
	/// <summary>
	/// Cleared whenever the phase time is set, so the frame in which SetPhase runs does not count;
	/// Update sets it again each updated frame.
	/// </summary>
	protected				Boolean						f_phaseTimeUpdatable			= false;
	protected				Boolean						f_aliveTimeUpdatable			= true;
	
	protected				Boolean						f_exited						= false;
	/// <summary>
	/// False while paused and once LateUpdate has seen the exit; it gates OnUpdate and the back
	/// key.
	/// </summary>
	protected				Boolean						f_updated						= true;
	/// <summary>
	/// Set by the first LateUpdate that sees the exit; the next LateUpdate destroys the GameObject.
	/// </summary>
	protected				Boolean						f_destroy						= false;

	protected				S32							f_exitCode						= 0;
	
	protected				Evlelia.Task.EventCallback	f_onEventBegin					= null;
	protected				Evlelia.Task.EventCallback	f_onEventEnded					= null;
	
	/// <summary>
	/// The first task to awake must share its GameObject with a SystemConfig, and a GameObject
	/// named Camera with a Camera component must exist. Both are looked up here and used without a
	/// check, after the services are created.
	/// </summary>
	protected override		void						Awake							()
	{
		this.SetName( "Task" );
		Task.f_currentTask	= this;
		
		if( false == Task.f_systemInit )
		{
			Task.f_systemInit	= true;
			Evlelia.Object.SetSystemConfig( this.gameObject.GetComponent( typeof( Evlelia.SystemConfig ) ) as Evlelia.SystemConfig );
			
			UnityEngine.Application.targetFrameRate	= systemConfig.fps;
			UnityEngine.Time.timeScale				= 1.0f;
			
			Evlelia.Resource.GetInstance();
			Evlelia.ResourceLoader.GetInstance();
			
			Evlelia.Input.GetInstance();
			Evlelia.Graphic.GetInstance();
			Evlelia.Display.GetInstance();
			Evlelia.Sound.GetInstance();
			
			UnityEngine.Camera	homeCamera	= UnityEngine.GameObject.Find( "Camera" ).GetComponent< UnityEngine.Camera >();
			this.input.touchPanel.SetTargetCamera( homeCamera );
			this.sound.SetTargetCamera( homeCamera );
			this.graphic.SetMenuCamera( homeCamera );
			
			// All back-key groups start enabled.
			for( S32 i = 0; i < ( S32 )Evlelia.Task.BackKeyGroup.Num; ++i )
			{
				Evlelia.Task.EnableBackKey( ( Evlelia.Task.BackKeyGroup )( i ) );
			}
		}
		
		this.OnAwake();
	}
	
	protected override		void						Start							()
	{
		Task.f_currentTask	= this;
		this.OnStart();
	}
	
	/// <summary>
	/// The hooks run only while the task is updated; a paused task that has not exited gets
	/// OnPausing instead.
	/// </summary>
	protected override		void						Update							()
	{
		if( f_updated )
		{
			Task.f_currentTask	= this;

			f_aliveTimeUpdatable	= true;
			f_phaseTimeUpdatable	= true;
			
			if( false == f_exited )
			{
				this.OnUpdate();
			}
			
			// The back key is checked after OnUpdate, so an Exit inside OnUpdate suppresses it.
			// Unity also reports the Android back button as Escape.
			if( false == f_exited && Evlelia.Task.CheckBackKeyEnabled( this.f_backKeyGroup ) && UnityEngine.Input.GetKeyDown( UnityEngine.KeyCode.Escape ) )
			{
				UnityEngine.Debug.Log( "bbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbb+ESC" );
				this.OnBackKey();
			}
		}
		else if( f_paused && false == f_exited )
		{
			this.OnPausing();
		}
	}
	
	protected override		void						LateUpdate						()
	{
		Task.f_currentTask	= this;

		// Counters advance only while not paused, and only if their flags survived the frame.
		// After SetPhase in OnUpdate, the phase time stays 0 this frame and reads 1 after the next
		// LateUpdate.
		if( false == f_paused )
		{
			if( f_aliveTimeUpdatable ){ ++f_aliveTime; }
			if( f_phaseTimeUpdatable ){ ++f_phaseTime; }
			this.OnLateUpdate();
		}

		// Exit turns into destruction over two frames: the first pass stops updates and marks the
		// task, and the next pass destroys the GameObject.
		if( f_exited )
		{
			if( f_destroy )
			{
				--Task.f_numTask;
				UnityEngine.Object.Destroy( this.gameObject );
			}
		    else if( f_exited )
			{
				f_destroy	= true;
				f_updated	= false;
			}
		}
		
		// Applies the shared pause mask once per change: entering pauses this task and its
		// graphics, and leaving resumes them. Only this task's own group is checked, so children
		// follow only if they share it.
		if( Evlelia.Task.CheckPause( f_pauseGroup ) )
		{
			if( false == f_paused )
			{
				f_updated	= false;
				f_paused	= true;
				this.OnPause( true );
				this.graphic.Pause( true, this );
			}
		}
		else if( f_paused )
		{
			f_updated	= true;
			f_paused	= false;
			this.OnPause( false );
			this.graphic.Pause( false, this );
		}
	}

	/// <summary>
	/// Suspending stops the counters for the current frame; the next updated Update restores the
	/// flags.
	/// </summary>
	public override			void						OnApplicationPause				( Boolean pause )
	{
		if( pause )
		{
			f_aliveTimeUpdatable	= false;
			f_phaseTimeUpdatable	= false;

			this.OnSuspend();
		}
		else
		{			
			this.OnResume();
		}
	}

	/// <summary>
	/// Keeps the previous phase, saves the old time and resets the timer. forced allows re-entering
	/// the current phase just to restart its timer.
	/// </summary>
	public					void						SetPhase						( S32 phase, Boolean forced = false )
	{
		if( f_phase != phase || forced )
		{
			f_lastPhase	= f_phase;
			f_phase		= phase;
			
			this.SetPhaseTime( 0 );
		}
	}
	
	public					S32							GetPhase						()
	{
		return f_phase;
	}
	
	public					S32							GetLastPhase					()
	{
		return f_lastPhase;
	}
	
	public					S32							GetLastPhaseTime				()
	{
		return f_lastPhaseTime;
	}
	
	/// <summary>
	/// Swaps the current and last phase together with their times, so calling it twice restores the
	/// original state. Unlike SetPhase, it leaves the timer counting this frame.
	/// </summary>
	public					void						ReturnLast						()
	{
		S32		tmpA	= f_phase;
		S32		tmpB	= f_phaseTime;
		f_phase			= f_lastPhase;
		f_phaseTime		= f_lastPhaseTime;
		f_lastPhase		= tmpA;
		f_lastPhaseTime	= tmpB;
	}
	
	public					void						SetPhaseTime					( S32 phaseTime )
	{
		f_lastPhaseTime			= f_phaseTime;
		f_phaseTime				= phaseTime;
		f_phaseTimeUpdatable	= false;
	}
	
	public					S32							GetPhaseTime					()
	{
		return f_phaseTime;
	}
	
	/// <summary>
	/// f_exited is set first, so repeated or re-entrant calls do nothing. Children exit first, then
	/// renderers, pending loads and resources registered to this task are released, and the end
	/// callback from SetEvent receives the task name.
	/// </summary>
	public virtual			void						Exit							()
	{
		if( false == this.IsExited() )
		{
			f_exited	= true;
			
			this.ExitAllChildren();
			this.graphic.RemoveRendererTaskOwned( this );
			this.resourceLoader.RemoveTaskOwned( this );
			this.resource.UnloadTaskOwned( this );
			
			if( null != f_onEventEnded )
			{
				f_onEventEnded( this.GetName() );
			}
		}
	}
	
	/// <summary>
	/// The code is recorded only on the first exit; later calls keep the original code.
	/// </summary>
	public virtual			void						Exit							( S32 exitCode )
	{
		if( false == this.IsExited() )
		{
			this.SetExitCode( exitCode );
		}

		this.Exit();
	}
	
	protected				void						ExitAllChildren					()
	{
		// Entries that compare equal to null, such as destroyed tasks, are pruned first. Each
		// remaining child exits its own subtree before the list is emptied.
		f_childList.RemoveAll( ( Evlelia.Task e ) => { return null == e; } );
		
		foreach( var child in f_childList )
		{
			child.Exit();
		}
		
		f_childList.Clear();
	}
	
	public					Boolean						IsExited						()
	{
		return f_exited;
	}
	
	public					void						SetExitCode						( S32 exitCode )
	{
		f_exitCode	= exitCode;
	}
	
	public					S32							GetExitCode						()
	{
		return f_exitCode;
	}
	
	/// <summary>
	/// With nest, the search goes depth first through the whole subtree; without it, only direct
	/// children count.
	/// </summary>
	public					Boolean						ExistsChild						( Evlelia.Task task, Boolean nest = false )
	{
		if( nest )
		{
			if( f_childList.Contains( task ) )
			{
				return true;
			}
			
			foreach( var child in f_childList )
			{
				if( child.ExistsChild( task, nest ) )
				{
					return true;
				}
			}
		}
		else
		{
			return f_childList.Contains( task );
		}
		
		return false;
	}
	
	/// <summary>
	/// alsoChild reaches only direct children, which are called with false, so grandchildren keep
	/// their group.
	/// </summary>
	public					void						SetPauseGroup					( Evlelia.Task.PauseGroup pauseGroup, Boolean alsoChild = false )
	{
		f_pauseGroup		= pauseGroup;
		
		if( alsoChild )
		{
			foreach( var child in f_childList )
			{
				child.SetPauseGroup( pauseGroup, false );
			}
		}
	}
	
	public					Evlelia.Task.PauseGroup		GetPauseGroup					()
	{
		return f_pauseGroup;
	}
	
	/// <summary>
	/// Only changes the shared mask; each task in the group reacts in its own next LateUpdate.
	/// </summary>
	public					static void					Pause							( Evlelia.Task.PauseGroup pauseGroup, Boolean paused )
	{
		if( paused ){ f_pauseMask |= 1 << ( S32 )pauseGroup; }
		else		{ f_pauseMask &= ~( 1 << ( S32 )pauseGroup ); }
	}
	
	public					static Boolean				CheckPause						( Evlelia.Task.PauseGroup pauseGroup )
	{
		return ( 0 == ( f_pauseMask & ( 1 << ( S32 )pauseGroup ) ) ) ? false : true;
	}
	
	public					Boolean						IsPausing						()
	{
		return f_paused;
	}

	public virtual			void						OnPause							( Boolean paused )
	{
		/* NOP */
	}

	public virtual			void						OnPausing						()
	{
		/* NOP */
	}
	
	public					void						SetBackKeyGroup					( Evlelia.Task.BackKeyGroup backKeyGroup )
	{
		f_backKeyGroup	= backKeyGroup;
	}

	public					Evlelia.Task.BackKeyGroup	GetBackKeyGroup					()
	{
		return f_backKeyGroup;
	}
	
	/// <summary>
	/// Back-key bits are shared like pause bits; group B is 0x2.
	/// </summary>
	public					static void					EnableBackKey					( Evlelia.Task.BackKeyGroup backKeyGroup = Evlelia.Task.BackKeyGroup.A )
	{
		f_backKeyMask |= 1 << ( S32 )backKeyGroup;
	}
	
	public					static void					DisableBackKey					( Evlelia.Task.BackKeyGroup backKeyGroup = Evlelia.Task.BackKeyGroup.A )
	{
		f_backKeyMask &= ~( 1 << ( S32 )backKeyGroup );
	}
	
	public					static Boolean				CheckBackKeyEnabled				( Evlelia.Task.BackKeyGroup backKeyGroup )
	{
		return ( 0 == ( f_backKeyMask & ( 1 << ( S32 )backKeyGroup ) ) ) ? false : true;
	}
	
	protected virtual		void						OnBackKey						()
	{
	}

	/// <summary>
	/// Unity runs the new component's Awake inside AddComponent, so its OnAwake runs before args
	/// and parent are set; they are in place by OnStart. The new GameObject takes this task's name.
	/// </summary>
	protected virtual		Evlelia.Task					AddTask							( System.Type type, params System.Object[] args )
	{
		UnityEngine.GameObject		gameObject	= new UnityEngine.GameObject( this.name );
		
		if( null != gameObject )
		{
			Evlelia.Task		task	= ( gameObject.AddComponent( type ) ) as Evlelia.Task;
			
			if( null != task )
			{
				++Task.f_numTask;
				task.SetArgs( args );
				task.SetParent( this );
				task.SetParentTask( this );
				f_childList.RemoveAll( ( Evlelia.Task e ) => { return null == e; } );
				f_childList.Add( task );
				
				return task;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// onEventBegin fires at once with this task's name. onEventEnded is kept for Exit and replaces
	/// any earlier one.
	/// </summary>
	public virtual			void						SetEvent						( Evlelia.Task.EventCallback onEventBegin, Evlelia.Task.EventCallback onEventEnded )
	{
		if( null != onEventBegin )
		{
			onEventBegin( this.GetName() );
		}
		
		f_onEventEnded	= onEventEnded;
	}
	
	public					void						SetParentTask					( Evlelia.Task task )
	{
		f_parentTask	= task;
	}
	
	public					Evlelia.Task					GetParentTask					()
	{
		return f_parentTask;
	}
	
	protected				void						SetArgs							( params System.Object[] args )
	{
		f_args	= args;
	}
	
	/// <summary>
	/// Exits the task only if it is a direct child. The entry stays in the list until the object is
	/// destroyed and then pruned.
	/// </summary>
	protected				void						RemoveTask						( Evlelia.Task task )
	{
		f_childList.RemoveAll( ( Evlelia.Task e ) => { return null == e; } );
		
		foreach( var child in f_childList )
		{
			if( child == task )
			{
				child.Exit();
				break;
			}
		}
	}
	
	/// <summary>
	/// Pruning first means the count covers direct children still alive, including exited ones not
	/// yet destroyed.
	/// </summary>
	public					S32							GetTaskCount					()
	{
		f_childList.RemoveAll( ( Evlelia.Task e ) => { return null == e; } );
		return f_childList.Count;
	}

	/// <summary>
	/// Returns the count shared by all tasks, not this task's children.
	/// </summary>
	public					S32							GetNumOfTask					()
	{
		return f_numTask;
	}
		
	public					S32							GetAliveTime					()
	{
		return f_aliveTime;
	}
		
	protected static		void						UnloadUnusedAssets				()
	{
		UnityEngine.Resources.UnloadUnusedAssets();
	}
	
	protected				static void					WarmupAllShaders				()
	{
		UnityEngine.Shader.WarmupAllShaders();
	}
	
	public					static Evlelia.Task			GetCurrentTask					()
	{
		return f_currentTask;
	}
}

}
