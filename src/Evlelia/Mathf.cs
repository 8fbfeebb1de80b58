/*
 * Degree-based trigonometry and small numeric helpers that mostly forward to UnityEngine.Mathf,
 * plus enums naming interpolation loop and easing choices. Sin, Cos, Tan and Acos convert through
 * the public PI field, so assigning PI changes all of them and CalcAngle. Atan2 alone stays in
 * radians.
 */
using UnityEngine;

namespace Evlelia{
	public class Mathf{
		public enum InterpolationLoopType{
			None,
			Loop,
			PingPong,
			Once
		}
		/// <summary>
		/// Add and InQuad share 0, and Sub and OutQuad share 1, so each pair compares equal. The
		/// shifted members start after InOutCirc: Linear is 16+5=21.
		/// </summary>
		public enum InterpolationMode{
			Linear=(1 <<4) +5,
			Add=0,
			Sub=1,
			Spring =(1 <<4) +6,
			InQuad=0,
			OutQuad=1,
			InOutQuad=2,
			InCubic=3,
			OutCubic=4,
			InOutCubic=5,
			InQuart=6,
			OutQuart=7,
			InOutQuart=8,
			InQuint=9,
			OutQuint=10,
			InOutQuint=11,
			InSine=12,
			OutSine=13,
			InOutSine=14,
			InExpo=15,
			OutExpo=16,
			InOutExpo=17,
			InCirc=18,
			OutCirc=19,
			InOutCirc=20,
			InBounce=(1 <<4) +7,
			OutBounce=(1 <<4) +8,
			InBack=(1 <<4) +10,
			OutBack=(1 <<4) +11,
			InOutBack=(1 <<4) +12,
			OutElastic=(1 <<4) +14
		}
	
		public static float PI=3.1415927F;
		public static float Sin(float deg){
			return UnityEngine.Mathf.Sin(deg*PI/180.0F);
		}
		public static float Cos(float deg){
			return UnityEngine.Mathf.Cos(deg*PI/180.0F);
		}
		public static float Acos(float value){
			return UnityEngine.Mathf.Acos(value)*180.0F/PI;
		}
		public static float Tan(float deg){
			return UnityEngine.Mathf.Tan(deg*PI/180.0F);
		}
		/// <summary>
		/// Returns radians, unlike the other trigonometry here; CalcAngle converts the result to
		/// degrees itself.
		/// </summary>
		public static float Atan2(float y,float x){
			return UnityEngine.Mathf.Atan2(y,x);
		}
		public static int Abs(int v){
			return (v>0)?v:-v;
		}
		public static float Abs(float v){
			return UnityEngine.Mathf.Abs(v);
		}
		public static float Pow(float x,float y){
			return UnityEngine.Mathf.Pow(x,y);
		}
		public static float Sqrt(float value){
			return UnityEngine.Mathf.Sqrt(value);
		}
		public static float Exp(float value){
			return UnityEngine.Mathf.Exp(value);
		}
		/// <summary>
		/// Max is applied before min, so when min exceeds max the result is min: Clamp(5,10,3)
		/// becomes 3, then 10.
		/// </summary>
		public static int Clamp(int value,int min,int max){
			if(value>=max){
				value=max;
			}
			if(value<=min){
				value=min;
			}
			return value;
		}
		public static long Clamp(long value,long min,long max){
			if(value>=max){
				value=max;
			}
			if(value<=min){
				value=min;
			}
			return value;
		}
		public static float Clamp(float value,float min,float max){
			if(value>=max){
				value=max;
			}
			if(value<=min){
				value=min;
			}
			return value;
		}
		/// <summary>
		/// Counts digits by dividing by 10 until the value reaches zero. The first pass always
		/// runs, so 0 gives 1. For 345 the values are 34, 3, 0, and the count is 3.
		/// </summary>
		public static int GetDigitNumber(int value){
			if(value<0){
				value*=-1;
			}
			for(int cnt=0;cnt<64;cnt++){
				if(cnt!=0&&value<=0){
					return cnt;
				}
				value/=10;
			}
			return 0;
		}
		public static int GetDigitNumber(long value){
			if(value<0){
				value*=-1;
			}
			for(int cnt=0;cnt<64;cnt++){
				if(cnt!=0&&value<=0){
					return cnt;
				}
				value/=10;
			}
			return 0;
		}
		/// <summary>
		/// Shifts negative angles up by 360, so the result runs from 0 to 360 counter-clockwise
		/// from +x. For a point straight below, -90 becomes 270.
		/// </summary>
		public static float CalcAngle(float ax,float ay,float bx,float by){
			float angle=Mathf.Atan2(by - ay, bx - ax) * 180.0F / Mathf.PI;
			if (angle<0) {
				angle+=360;
			}
			return angle;
		}
		public static float CalcAngle(Vector2 ap,Vector2 bp){
			return CalcAngle(ap.x,ap.y,bp.x,bp.y);
		}
		public static float CalcDistance(float ax,float ay,float bx,float by){
			float xx=Mathf.Abs(bx-ax);
			float yy=Mathf.Abs(by-ay);
			return Mathf.Sqrt(xx *xx + yy * yy);
		}
		public static float CalcDistance(Vector2 a,Vector2 b){
			return CalcDistance(a.x,a.y,b.x,b.y);
		}
		public static float Deg2Rad{
			get{
				return UnityEngine.Mathf.Deg2Rad;
			}
		}
		public static float Rad2Deg{
			get{
				return UnityEngine.Mathf.Rad2Deg;
			}
		}
		public static float Infinity{
			get{
				return float.PositiveInfinity;
			}
		}
		public static float Round(float value){
			return UnityEngine.Mathf.Round(value);
		}
		public static int RoundToInt(float value){
			return UnityEngine.Mathf.RoundToInt(value);
		}
		public static float Log10(float value){
			return UnityEngine.Mathf.Log10(value);
		}
		public static float Ceil(float value){
			return UnityEngine.Mathf.Ceil(value);
		}
		/// <summary>
		/// Ceil runs before the cast, so 2.1 gives 3 rather than truncating to 2.
		/// </summary>
		public static int CeilToInt(float value){
			return (int)Ceil(value);
		}
		public static float Floor(float value){
			return UnityEngine.Mathf.Floor(value);
		}
		public static float Lerp(float from,float to,float time){
			return UnityEngine.Mathf.Lerp(from,to,time);
		}
		/// <summary>
		/// If the values are equal or either is NaN, the comparison is false and b is returned; Max
		/// does the same.
		/// </summary>
		public static float Min(float a,float b){
			if(a<b)
				return a;
			else
				return b;
		}
		public static int Min(int a,int b){
			if(a<b)
				return a;
			else
				return b;
		}
		public static float Max(float a,float b){
			if(a>b)
				return a;
			else
				return b;
		}
		/// <summary>
		/// Tolerance is one millionth of the larger magnitude, with 8*float.Epsilon as a floor near
		/// zero. For 1000 and 1000.0005 the difference of 0.0005 is below 0.001, so the result is
		/// true.
		/// </summary>
		public static bool Approximately(float a,float b){
			return Abs(b-a)<Max(0.000001F*Max(Abs(a),Abs(b)),float.Epsilon*8);
		}
	}
}
