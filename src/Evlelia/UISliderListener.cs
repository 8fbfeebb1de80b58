using UnityEngine;

namespace Evlelia
{
	/// <summary>
	/// 	UISliderListener.
	/// 	NGUIのスライダーにAddComponentして使う.
	/// </summary>
	public class UISliderListener : Object
	{
		/// <summary>
		/// 変更中.
		/// </summary>
		bool f_changed = false;
		
		UISlider f_uiSlider;
		
		/// <summary>
		/// This stays 1.0 until the slider first reports a change.
		/// </summary>
		float f_sliderVolme = 1.0f;
		
		/// <summary>
		/// Constructor override.
		/// </summary>
		public UISliderListener()
		{
		
		}
		
		/// <summary>
		/// Awake this instance.
		/// </summary>
		protected override void Awake()
		{
			// Without a UISlider no handler is registered. IsVolumeChanged then stays false and
			// the volume stays 1.0.
			f_uiSlider = gameObject.GetComponent<UISlider>();
			
			if (f_uiSlider != null){
				// スライダーのvalueが変更されたらコールバックしてほしいので
				// イベントを登録します
				EventDelegate.Add(f_uiSlider.onChange, OnSliderChange);
			}
		}
		
		/// <summary>
		/// Update this instance.
		/// </summary>
		protected override void Update()
		{
			// ボリュームの変更情報のリセット
			f_changed = false;
		}
		
		/// <summary>
		/// This is true only between a slider change and the next Update.
		/// </summary>
		public bool IsVolumeChanged()
		{
			return f_changed;
		}
		
		public void OnSliderChange()
		{
			// 変更された
			f_changed = true;
			
			// スライダーのボリュームを設定
			f_sliderVolme = f_uiSlider.value;
		}
		
		public float GetSliderVolume()
		{
			return f_sliderVolme;
		}
	}
}
