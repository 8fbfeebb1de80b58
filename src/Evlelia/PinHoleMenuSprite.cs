/*
 * Adds a pin-hole shader effect to a menu sprite: each part that has a UIBasicSprite gets a
 * PinHoleShader component holding position, size, blur thickness, mask texture and mask size. Each
 * property is set or read through three overload families: every part, a part found by name and
 * parent name, or a given PartsInfo. The name overloads resolve the part and fall through to the
 * PartsInfo overloads, which fetch the component through GetComponentOfPinHoleShader. Size can
 * also be animated: MovePinHoleSize plays a value tween whose callbacks pass each value through
 * SetPinHoleSize and UpdateTweenEvent. Whole-object tweens are tracked by f_movingPinHoleSize,
 * per-part tweens by the part's tween listener.
 */
using UnityEngine;

namespace Evlelia
{
	public class PinHoleMenuSprite : MenuSprite
	{
		/// <summary>
		/// PINHOLE_SIZE is the move-event id for pin-hole size tweens; UpdateTweenEvent and
		/// StopTween compare against it to decide whether to handle an event or pass it to the base
		/// class.
		/// </summary>
		public class PinHoleMoveEventType : GraphicObject.MoveEventType
		{
			public const int PINHOLE_SIZE = 1000;
		}
		/// <summary>
		/// True while a whole-object size tween runs. MovePinHoleSize sets it, UpdateTweenEvent
		/// clears it on Complete, and CancelMovePinHoleSize clears it directly; per-part tweens
		/// never touch it.
		/// </summary>
		protected bool f_movingPinHoleSize;
		/// <summary>
		/// After the base class applies the colour, the shader pushes it into its material.
		/// GetComponentOfPinHoleShader adds the component when it is missing, so a colour change on
		/// a part with a UIBasicSprite also creates its pin-hole shader.
		/// </summary>
		protected override void ReflectColorToObject(Color color, GraphicObject.PartsInfo partsInfo)
		{
			base.ReflectColorToObject(color, partsInfo);
			if (partsInfo != null)
			{
				PinHoleShader componentOfPinHoleShader = GetComponentOfPinHoleShader(partsInfo);
				if (componentOfPinHoleShader != null)
				{
					componentOfPinHoleShader.ReflectColorToMaterial();
				}
			}
		}
		/// <summary>
		/// Applies the position to every part in turn; with no parts list nothing happens.
		/// </summary>
		public virtual void SetPinHolePosition(Vector2 position)
		{
			if (this.f_partsList != null)
			{
				foreach (GraphicObject.PartsInfo current in this.f_partsList)
				{
					this.SetPinHolePosition(position.x, position.y, current);
				}
			}
		}
		public virtual void SetPinHolePosition(Vector2 position, string partsName, string parentName = null)
		{
			this.SetPinHolePosition(position.x, position.y, partsName, parentName);
		}
		public virtual void SetPinHolePosition(Vector2 position, GraphicObject.PartsInfo partsInfo)
		{
			this.SetPinHolePosition(position.x, position.y, partsInfo);
		}
		public virtual void SetPinHolePosition(float positionX, float positionY)
		{
			if (this.f_partsList != null)
			{
				foreach (GraphicObject.PartsInfo current in this.f_partsList)
				{
					this.SetPinHolePosition(positionX, positionY, current);
				}
			}
		}
		public virtual void SetPinHolePosition(float positionX, float positionY, string partsName, string parentName = null)
		{
			this.SetPinHolePosition(positionX, positionY, this.GetPartsInfo(partsName, parentName));
		}
		/// <summary>
		/// Only the component's fields are written here; they reach the material through
		/// ReflectPropertyToMaterial, which GetComponentOfPinHoleShader installs as the sprite's
		/// onRender callback.
		/// </summary>
		public virtual void SetPinHolePosition(float positionX, float positionY, GraphicObject.PartsInfo partsInfo)
		{
			PinHoleShader componentOfPinHoleShader = this.GetComponentOfPinHoleShader(partsInfo);
			if (componentOfPinHoleShader != null)
			{
				componentOfPinHoleShader.positionX = positionX;
				componentOfPinHoleShader.positionY = positionY;
			}
		}
		/// <summary>
		/// Scans every part, and the last part whose position is not (0,0) wins: parts at (0,0),
		/// (3,4) and (0,0) give (3,4). A pin hole really placed at the origin reads the same as a
		/// part with no shader, and no parts gives (0,0).
		/// </summary>
		public virtual Vector2 GetPinHolePosition()
		{
			Vector2 result = new Vector2(0f, 0f);
			Vector2 pinHolePosition = new Vector2(0f, 0f);
			if (this.f_partsList != null)
			{
				foreach (GraphicObject.PartsInfo current in this.f_partsList)
				{
					pinHolePosition = this.GetPinHolePosition(current);
					if (pinHolePosition.x != 0f || pinHolePosition.y != 0f)
					{
						result = pinHolePosition;
					}
				}
			}
			return result;
		}
		public virtual Vector2 GetPinHolePosition(string partsName, string parentName = null)
		{
			return this.GetPinHolePosition(this.GetPartsInfo(partsName, parentName));
		}
		/// <summary>
		/// Returns Vector2.zero when the part has no UIBasicSprite, so no shader can be found.
		/// </summary>
		public virtual Vector2 GetPinHolePosition(GraphicObject.PartsInfo partsInfo)
		{
			PinHoleShader componentOfPinHoleShader = this.GetComponentOfPinHoleShader(partsInfo);
			if (componentOfPinHoleShader != null)
			{
				return new Vector2(componentOfPinHoleShader.positionX, componentOfPinHoleShader.positionY);
			}
			return Vector2.zero;
		}
		public virtual void SetPinHoleSize(float size)
		{
			if (this.f_partsList != null)
			{
				foreach (GraphicObject.PartsInfo current in this.f_partsList)
				{
					this.SetPinHoleSize(size, current);
				}
			}
		}
		public virtual void SetPinHoleSize(float size, string partsName, string parentName = null)
		{
			this.SetPinHoleSize(size, this.GetPartsInfo(partsName, parentName));
		}
		public virtual void SetPinHoleSize(float size, GraphicObject.PartsInfo partsInfo)
		{
			PinHoleShader componentOfPinHoleShader = this.GetComponentOfPinHoleShader(partsInfo);
			if (componentOfPinHoleShader != null)
			{
				componentOfPinHoleShader.size = size;
			}
		}
		/// <summary>
		/// Same last-non-zero rule as the position getter: parts with sizes 2, 0 and 5 give 5, and
		/// all zero or no parts give 0.
		/// </summary>
		public virtual float GetPinHoleSize()
		{
			float result = 0f;
			float pinHoleSize = 0f;
			if (this.f_partsList != null)
			{
				foreach (GraphicObject.PartsInfo current in this.f_partsList)
				{
					pinHoleSize = this.GetPinHoleSize(current);
					if (pinHoleSize != 0f)
					{
						result = pinHoleSize;
					}
				}
			}
			return result;
		}
		public virtual float GetPinHoleSize(string partsName, string parentName = null)
		{
			return this.GetPinHoleSize(this.GetPartsInfo(partsName, parentName));
		}
		public virtual float GetPinHoleSize(GraphicObject.PartsInfo partsInfo)
		{
			PinHoleShader componentOfPinHoleShader = this.GetComponentOfPinHoleShader(partsInfo);
			if (componentOfPinHoleShader != null)
			{
				return componentOfPinHoleShader.size;
			}
			return 0f;
		}
		public virtual void SetPinHoleBlurThick(float blurThick)
		{
			if (this.f_partsList != null)
			{
				foreach (GraphicObject.PartsInfo current in this.f_partsList)
				{
					this.SetPinHoleBlurThick(blurThick, current);
				}
			}
		}
		public virtual void SetPinHoleBlurThick(float blurThick, string partsName, string parentName = null)
		{
			this.SetPinHoleBlurThick(blurThick, this.GetPartsInfo(partsName, parentName));
		}
		public virtual void SetPinHoleBlurThick(float blurThick, GraphicObject.PartsInfo partsInfo)
		{
			PinHoleShader componentOfPinHoleShader = this.GetComponentOfPinHoleShader(partsInfo);
			if (componentOfPinHoleShader != null)
			{
				componentOfPinHoleShader.blurThick = blurThick;
			}
		}
		/// <summary>
		/// Last non-zero blur thickness across the parts, 0 when none has one.
		/// </summary>
		public virtual float GetPinHoleBlurThick()
		{
			float result = 0f;
			float pinHoleBlurThick = 0f;
			if (this.f_partsList != null)
			{
				foreach (GraphicObject.PartsInfo current in this.f_partsList)
				{
					pinHoleBlurThick = this.GetPinHoleBlurThick(current);
					if (pinHoleBlurThick != 0f)
					{
						result = pinHoleBlurThick;
					}
				}
			}
			return result;
		}
		public virtual float GetPinHoleBlurThick(string partsName, string parentName = null)
		{
			return this.GetPinHoleBlurThick(this.GetPartsInfo(partsName, parentName));
		}
		public virtual float GetPinHoleBlurThick(GraphicObject.PartsInfo partsInfo)
		{
			PinHoleShader componentOfPinHoleShader = this.GetComponentOfPinHoleShader(partsInfo);
			if (componentOfPinHoleShader != null)
			{
				return componentOfPinHoleShader.blurThick;
			}
			return 0f;
		}
		public virtual void SetPinHoleMaskTexture(Texture texture)
		{
			if (this.f_partsList != null)
			{
				foreach (GraphicObject.PartsInfo current in this.f_partsList)
				{
					this.SetPinHoleMaskTexture(texture, current);
				}
			}
		}
		/// <summary>
		/// The texture is looked up once by name and shared by all parts. If the name is unknown,
		/// nothing changes. The resource's texture must be a Texture2D, or the explicit cast
		/// throws.
		/// </summary>
		public virtual void SetPinHoleMaskTexture(string textureName)
		{
			if (this.f_partsList != null)
			{
				RsTexture rsTexture = this.resource.GetRsTexture(textureName);
				if (rsTexture != null)
				{
					Texture2D tex = (Texture2D)rsTexture.GetTexture();
					foreach (GraphicObject.PartsInfo current in this.f_partsList)
					{
						this.SetPinHoleMaskTexture(tex, current);
					}
				}
			}
		}
		public virtual void SetPinHoleMaskTexture(Texture texture, string partsName, string parentName = null)
		{
			this.SetPinHoleMaskTexture(texture, this.GetPartsInfo(partsName, parentName));
		}
		/// <summary>
		/// Looks up the texture before resolving the part; an unknown texture name leaves the part
		/// untouched.
		/// </summary>
		public virtual void SetPinHoleMaskTexture(string textureName, string partsName, string parentName = null)
		{
			RsTexture rsTexture = this.resource.GetRsTexture(textureName);
			if (rsTexture != null)
			{
				Texture2D tex = (Texture2D)rsTexture.GetTexture();
				this.SetPinHoleMaskTexture(tex, this.GetPartsInfo(partsName, parentName));
			}
		}
		public virtual void SetPinHoleMaskTexture(Texture texture, GraphicObject.PartsInfo partsInfo)
		{
			PinHoleShader componentOfPinHoleShader = this.GetComponentOfPinHoleShader(partsInfo);
			if (componentOfPinHoleShader != null)
			{
				componentOfPinHoleShader.maskTexture = texture;
			}
		}
		/// <summary>
		/// Returns the last non-null mask texture across the parts, or null.
		/// </summary>
		public virtual Texture GetPinHoleMaskTexture()
		{
			Texture result = null;
			Texture pinHoleMaskTexture = null;
			if (this.f_partsList != null)
			{
				foreach (GraphicObject.PartsInfo current in this.f_partsList)
				{
					pinHoleMaskTexture = this.GetPinHoleMaskTexture(current);
					if (pinHoleMaskTexture != null)
					{
						result = pinHoleMaskTexture;
					}
				}
			}
			return result;
		}
		public virtual Texture GetPinHoleMaskTexture(string partsName, string parentName = null)
		{
			return this.GetPinHoleMaskTexture(this.GetPartsInfo(partsName, parentName));
		}
		public virtual Texture GetPinHoleMaskTexture(GraphicObject.PartsInfo partsInfo)
		{
			PinHoleShader componentOfPinHoleShader = this.GetComponentOfPinHoleShader(partsInfo);
			if (componentOfPinHoleShader != null)
			{
				return componentOfPinHoleShader.maskTexture;
			}
			return null;
		}
		public virtual void SetPinHoleMaskTextureSize(float size)
		{
			if (this.f_partsList != null)
			{
				foreach (GraphicObject.PartsInfo current in this.f_partsList)
				{
					this.SetPinHoleMaskTextureSize(size, current);
				}
			}
		}
		public virtual void SetPinHoleMaskTextureSize(float size, string partsName, string parentName = null)
		{
			this.SetPinHoleMaskTextureSize(size, this.GetPartsInfo(partsName, parentName));
		}
		public virtual void SetPinHoleMaskTextureSize(float size, GraphicObject.PartsInfo partsInfo)
		{
			PinHoleShader componentOfPinHoleShader = this.GetComponentOfPinHoleShader(partsInfo);
			if (componentOfPinHoleShader != null)
			{
				componentOfPinHoleShader.maskSize = size;
			}
		}
		/// <summary>
		/// Last non-zero mask size across the parts, 0 when none has one.
		/// </summary>
		public virtual float GetPinHoleMaskTextureSize()
		{
			float result = 0f;
			float pinHoleMaskTextureSize = 0f;
			if (this.f_partsList != null)
			{
				foreach (GraphicObject.PartsInfo current in this.f_partsList)
				{
					pinHoleMaskTextureSize = this.GetPinHoleMaskTextureSize(current);
					if (pinHoleMaskTextureSize != 0f)
					{
						result = pinHoleMaskTextureSize;
					}
				}
			}
			return result;
		}
		public virtual float GetPinHoleMaskTextureSize(string partsName, string parentName = null)
		{
			return this.GetPinHoleMaskTextureSize(this.GetPartsInfo(partsName, parentName));
		}
		public virtual float GetPinHoleMaskTextureSize(GraphicObject.PartsInfo partsInfo)
		{
			PinHoleShader componentOfPinHoleShader = this.GetComponentOfPinHoleShader(partsInfo);
			if (componentOfPinHoleShader != null)
			{
				return componentOfPinHoleShader.maskSize;
			}
			return 0f;
		}
		/// <summary>
		/// With time of zero or less the size is applied at once. Otherwise every part is first set
		/// to the whole-object size, so all parts start from one value. That value is the last
		/// non-zero size: parts at 2 and 5 both become 5, then tween from 5 to pinHoleSize. The
		/// tween runs on this object's gameObject.
		/// </summary>
		public virtual void MovePinHoleSize(float pinHoleSize, int time = 0, Mathf.InterpolationMode mode = Mathf.InterpolationMode.Linear, Mathf.InterpolationLoopType loopType = Mathf.InterpolationLoopType.None, int delay = 0)
		{
			if (time <= 0)
			{
				this.SetPinHoleSize(pinHoleSize);
				return;
			}
			this.SetPinHoleSize(this.GetPinHoleSize());
			this.PlayTweenPinHoleSize(base.gameObject, this.GetPinHoleSize(), pinHoleSize, time, mode, loopType, delay);
			this.f_movingPinHoleSize = true;
		}
		/// <summary>
		/// An empty partsName animates the whole object; a name that matches no part does nothing.
		/// </summary>
		public virtual void MovePinHoleSize(float pinHoleSize, int time, Mathf.InterpolationMode mode, Mathf.InterpolationLoopType loopType, int delay, string partsName, string parentName = null)
		{
			if (string.IsNullOrEmpty(partsName))
			{
				this.MovePinHoleSize(pinHoleSize, time, mode, loopType, delay);
				return;
			}
			GraphicObject.PartsInfo partsInfo = this.GetPartsInfo(partsName, parentName);
			if (partsInfo != null)
			{
				this.MovePinHoleSize(pinHoleSize, time, mode, loopType, delay, partsInfo);
			}
		}
		/// <summary>
		/// A null part falls back to the whole-object animation. For a part, the PINHOLE_SIZE tween
		/// is registered with its listener (created on demand by GetTweenListener);
		/// IsPinHoleSizeMoving(partsInfo) later queries it. The tween then plays on the part's own
		/// gameObject, and f_movingPinHoleSize is left unchanged.
		/// </summary>
		public virtual void MovePinHoleSize(float pinHoleSize, int time, Mathf.InterpolationMode mode, Mathf.InterpolationLoopType loopType, int delay, GraphicObject.PartsInfo partsInfo)
		{
			if (partsInfo == null)
			{
				this.MovePinHoleSize(pinHoleSize, time, mode, loopType, delay);
				return;
			}
			if (time <= 0)
			{
				this.SetPinHoleSize(pinHoleSize, partsInfo);
				return;
			}
			UITweenListener tweenListener = this.GetTweenListener(partsInfo);
			if (tweenListener != null)
			{
				tweenListener.StartTween(PinHoleMenuSprite.PinHoleMoveEventType.PINHOLE_SIZE);
			}
			this.SetPinHoleSize(this.GetPinHoleSize(partsInfo), partsInfo);
			this.PlayTweenPinHoleSize(partsInfo.gameObject, this.GetPinHoleSize(partsInfo), pinHoleSize, time, mode, loopType, delay);
		}
		/// <summary>
		/// Reports only whole-object animation; per-part tweens are not reflected here.
		/// </summary>
		public virtual bool IsPinHoleSizeMoving()
		{
			return this.f_movingPinHoleSize;
		}
		public virtual bool IsPinHoleSizeMoving(string partsName, string parentName = null)
		{
			if (string.IsNullOrEmpty(partsName))
			{
				return this.IsPinHoleSizeMoving();
			}
			GraphicObject.PartsInfo partsInfo = this.GetPartsInfo(partsName, parentName);
			return partsInfo != null && this.IsPinHoleSizeMoving(partsInfo);
		}
		/// <summary>
		/// A part with no tween listener yet has never been animated, so it reports false.
		/// </summary>
		public virtual bool IsPinHoleSizeMoving(GraphicObject.PartsInfo partsInfo)
		{
			if (partsInfo == null)
			{
				return this.IsPinHoleSizeMoving();
			}
			return partsInfo.tweenListener != null && !partsInfo.tweenListener.IsFinishedTween(PinHoleMenuSprite.PinHoleMoveEventType.PINHOLE_SIZE);
		}
		/// <summary>
		/// Stops the value tween on this object through the overridden StopTween and clears the
		/// flag directly, so no Complete hook is called.
		/// </summary>
		public virtual void CancelMovePinHoleSize()
		{
			if (this.IsPinHoleSizeMoving())
			{
				this.StopTween(base.gameObject, PinHoleMenuSprite.PinHoleMoveEventType.PINHOLE_SIZE);
				this.f_movingPinHoleSize = false;
			}
		}
		public virtual void CancelMovePinHoleSize(string partsName, string parentName = null)
		{
			if (string.IsNullOrEmpty(partsName))
			{
				this.CancelMovePinHoleSize();
				return;
			}
			GraphicObject.PartsInfo partsInfo = this.GetPartsInfo(partsName, parentName);
			if (partsInfo != null)
			{
				this.CancelMovePinHoleSize(partsInfo);
			}
		}
		/// <summary>
		/// Per-part animations are cancelled through the part's listener rather than by stopping
		/// the value tween on the object.
		/// </summary>
		public virtual void CancelMovePinHoleSize(GraphicObject.PartsInfo partsInfo)
		{
			if (partsInfo == null)
			{
				this.CancelMovePinHoleSize();
				return;
			}
			if (partsInfo.tweenListener != null && this.IsPinHoleSizeMoving(partsInfo))
			{
				partsInfo.tweenListener.CancelTween(PinHoleMenuSprite.PinHoleMoveEventType.PINHOLE_SIZE);
			}
		}
		/// <summary>
		/// Empty hooks for subclasses; UpdateTweenEvent calls them with the current whole-object
		/// size at the start, on each update and at completion of a whole-object animation.
		/// </summary>
		public virtual void OnPinHoleSizeMoveStarted(float pinHoleSize)
		{
		}
		public virtual void OnPinHoleSizeMoveUpdated(float pinHoleSize)
		{
		}
		public virtual void OnPinHoleSizeMoveCompleted(float pinHoleSize)
		{
		}
		/// <summary>
		/// Tween callbacks write the tweened value to the shaders first, so the hooks fired by
		/// UpdateTweenEvent read the new size.
		/// </summary>
		public virtual void OnTweenPinHoleSizeEventStart(float value)
		{
			this.SetPinHoleSize(value);
			this.UpdateTweenEvent(GraphicObject.MoveEventState.Start, PinHoleMenuSprite.PinHoleMoveEventType.PINHOLE_SIZE, false, null);
		}
		public virtual void OnTweenPinHoleSizeEventStart(float value, GraphicObject.PartsInfo partsInfo)
		{
			this.SetPinHoleSize(value, partsInfo);
			this.UpdateTweenEvent(GraphicObject.MoveEventState.Start, PinHoleMenuSprite.PinHoleMoveEventType.PINHOLE_SIZE, false, partsInfo);
		}
		public virtual void OnTweenPinHoleSizeEventUpdate(float value)
		{
			this.SetPinHoleSize(value);
			this.UpdateTweenEvent(GraphicObject.MoveEventState.Update, PinHoleMenuSprite.PinHoleMoveEventType.PINHOLE_SIZE, false, null);
		}
		public virtual void OnTweenPinHoleSizeEventUpdate(float value, GraphicObject.PartsInfo partsInfo)
		{
			this.SetPinHoleSize(value, partsInfo);
			this.UpdateTweenEvent(GraphicObject.MoveEventState.Update, PinHoleMenuSprite.PinHoleMoveEventType.PINHOLE_SIZE, false, partsInfo);
		}
		public virtual void OnTweenPinHoleSizeEventComplete(float value)
		{
			this.SetPinHoleSize(value);
			this.UpdateTweenEvent(GraphicObject.MoveEventState.Complete, PinHoleMenuSprite.PinHoleMoveEventType.PINHOLE_SIZE, true, null);
		}
		public virtual void OnTweenPinHoleSizeEventComplete(float value, GraphicObject.PartsInfo partsInfo)
		{
			this.SetPinHoleSize(value, partsInfo);
			this.UpdateTweenEvent(GraphicObject.MoveEventState.Complete, PinHoleMenuSprite.PinHoleMoveEventType.PINHOLE_SIZE, true, partsInfo);
		}
		/// <summary>
		/// Non-pin-hole events go to the base class. For whole-object pin-hole events the flag
		/// becomes !completed, so Start and Update keep it true and Complete clears it. The
		/// matching hook then fires. Per-part pin-hole events stop here, since their state lives in
		/// the listener.
		/// </summary>
		public override void UpdateTweenEvent(GraphicObject.MoveEventState moveEventState, int moveEventType, bool completed, GraphicObject.PartsInfo partsInfo = null)
		{
			if (moveEventType != PinHoleMenuSprite.PinHoleMoveEventType.PINHOLE_SIZE)
			{
				base.UpdateTweenEvent(moveEventState, moveEventType, completed, partsInfo);
				return;
			}
			if (partsInfo == null)
			{
				this.f_movingPinHoleSize = !completed;
				switch (moveEventState)
				{
				case GraphicObject.MoveEventState.Start:
					this.OnPinHoleSizeMoveStarted(this.GetPinHoleSize());
					return;
				case GraphicObject.MoveEventState.Update:
					this.OnPinHoleSizeMoveUpdated(this.GetPinHoleSize());
					return;
				case GraphicObject.MoveEventState.Complete:
					this.OnPinHoleSizeMoveCompleted(this.GetPinHoleSize());
					return;
				default:
					return;
				}
			}
		}
		/// <summary>
		/// Pin-hole size tweens are value tweens, so they are stopped with StopValueTo on the
		/// target rather than through the base class.
		/// </summary>
		protected override void StopTween(GameObject targetObject, int moveEventType)
		{
			if (moveEventType != PinHoleMenuSprite.PinHoleMoveEventType.PINHOLE_SIZE)
			{
				base.StopTween(targetObject, moveEventType);
				return;
			}
			Tween.StopValueTo(targetObject);
		}
		/// <summary>
		/// SetParamOfValueTo takes the target value before the start value. The update callback is
		/// passed as a method name string, so renaming OnTweenPinHoleSizeEventUpdate must be
		/// matched here.
		/// </summary>
		protected virtual void PlayTweenPinHoleSize(GameObject targetObject, float fromValue, float toValue, int time, Mathf.InterpolationMode mode, Mathf.InterpolationLoopType loopType, int delay)
		{
			Tween.TweenInfo tweenInfo = new Tween.TweenInfo();
			tweenInfo.SetParamOfValueTo(toValue, fromValue, time, mode, loopType, delay, "OnTweenEventStart", PinHoleMenuSprite.PinHoleMoveEventType.PINHOLE_SIZE, "OnTweenPinHoleSizeEventUpdate", null, "OnTweenEventComplete", PinHoleMenuSprite.PinHoleMoveEventType.PINHOLE_SIZE);
			Tween.PlayValueTo(targetObject, tweenInfo);
		}
		/// <summary>
		/// Creates a PinHoleTweenListener on the part's gameObject the first time it is needed,
		/// initialises it with this sprite and part, and caches it on the PartsInfo. A null part
		/// gets null, because only parts carry listeners.
		/// </summary>
		public override UITweenListener GetTweenListener( GraphicObject.PartsInfo partsInfo = null)
		{
			if (partsInfo != null)
			{
				if (partsInfo.tweenListener == null)
				{
					partsInfo.tweenListener = (partsInfo.gameObject.AddComponent(typeof(PinHoleTweenListener)) as UITweenListener);
					partsInfo.tweenListener.Initialized( this, partsInfo);
				}
				return partsInfo.tweenListener;
			}
			return null;
		}
		/// <summary>
		/// Returns null when the part has no UIBasicSprite, which turns every pin-hole setter into
		/// a no-op and every getter into its zero or null default. On first use it adds the shader
		/// and seeds it from the sprite's material. It then assigns, rather than adds,
		/// ReflectPropertyToMaterial as the onRender callback, replacing any earlier callback.
		/// Later calls reuse the existing component.
		/// </summary>
		protected PinHoleShader GetComponentOfPinHoleShader(GraphicObject.PartsInfo partsInfo)
		{
			UIBasicSprite componentOfUIBasicSprite = this.GetComponentOfUIBasicSprite(partsInfo);
			if (componentOfUIBasicSprite != null)
			{
				PinHoleShader pinHoleShader = partsInfo.gameObject.GetComponent(typeof(PinHoleShader)) as PinHoleShader;
				if (pinHoleShader == null)
				{
					pinHoleShader = (partsInfo.gameObject.AddComponent(typeof(PinHoleShader)) as PinHoleShader);
					pinHoleShader.ReflectPropertyFromMaterial(componentOfUIBasicSprite.material);
					componentOfUIBasicSprite.onRender = new UIDrawCall.OnRenderCallback(pinHoleShader.ReflectPropertyToMaterial);
				}
				return pinHoleShader;
			}
			return null;
		}
	}
}
