/*
 * Wraps DOTween calls that move, rotate, scale or fade UI, tweening toward the given value with
 * the same build for To and From variants. Each method does nothing for a null RectTransform, and
 * all but MDOLoacalMoveTo call actionOver when the tween completes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TweenerManager:MonoBehaviour {
	Vector3 To = new Vector3(0, 0, 0);
	RectTransform RightPanelWin_Rt;
	/// <summary>
	/// Each call overwrites this, so only the most recent tween stays reachable here.
	/// </summary>
	Tweener RightPanelWin_tweener;
	bool snapping;
	private DOTween _doTween;
	public void MDOLoacalMoveTo(RectTransform _RT,Vector3 To,float tiem,bool snapping=false,bool AutoKill=false){
		if (_RT != null) {
			// With snapping on, positions are rounded to whole values during the move.
			RightPanelWin_tweener = _RT.DOLocalMove (To, tiem, snapping);
			RightPanelWin_tweener.SetEase (Ease.InOutCubic); 
			RightPanelWin_tweener.Play ();
		}
	}

	public void MDOLoacalMoveFrom(RectTransform _RT,Vector3 To,float time,bool snapping=false,bool AutoKill=false){
		if (_RT != null) {
			RightPanelWin_tweener = _RT.DOLocalMove (To, time, snapping);
			RightPanelWin_tweener.OnComplete(actionOver);
			RightPanelWin_tweener.SetEase (Ease.InOutCubic);
			RightPanelWin_tweener.Play ();
		}
	}

	public void MDOLoacalRotaTo(RectTransform _RT,Vector3 To,float time,RotateMode rotateMode = RotateMode.Fast,bool AutoKill=false){
		if (_RT != null) {
			// RotateMode.Fast takes the shortest path and never rotates past 360 degrees.
			RightPanelWin_tweener=_RT.DOLocalRotate (To, time, rotateMode);
			RightPanelWin_tweener.OnComplete(actionOver);
			RightPanelWin_tweener.SetEase (Ease.InOutCubic);
			RightPanelWin_tweener.Play ();
		}
	}

	public void MDOLoacalRotaFrom(RectTransform _RT,Vector3 To,float time,RotateMode rotateMode = RotateMode.Fast,bool AutoKill=false){
		if (_RT != null) {
			RightPanelWin_tweener=_RT.DOLocalRotate (To, time, rotateMode);
			RightPanelWin_tweener.OnComplete(actionOver);
			RightPanelWin_tweener.SetEase (Ease.InOutCubic);
			RightPanelWin_tweener.Play ();
		}
	}

	public void MDOLoacalScaleTo(RectTransform _RT,Vector3 To,float time,Ease _ease=Ease.Unset,bool AutoKill=false){
		if (_RT != null) {
			// DOScale changes the transform's local scale, not the rect's size.
			RightPanelWin_tweener=_RT.DOScale(To,time);
			RightPanelWin_tweener.OnComplete(actionOver);
			RightPanelWin_tweener.SetEase(_ease);
			RightPanelWin_tweener.Play ();
		}
	}

	public void MDOLoacalScaleFrom(RectTransform _RT,Vector3 To,float time,Ease _ease = Ease.Unset,bool AutoKill=false){
		if (_RT != null) {
			RightPanelWin_tweener=_RT.DOScale(To,time);
			RightPanelWin_tweener.OnComplete(actionOver);
			RightPanelWin_tweener.SetEase(_ease);
			RightPanelWin_tweener.Play ();
		}
	}

	public void MDOLoacalAlphaTo(RectTransform _RT,Vector3 To,float time,CanvasGroup color, string toAlpha,Ease _ease = Ease.Unset,bool AutoKill=false){
		if (_RT != null) {
			// toAlpha is parsed with the current culture, so a string like "0.5" depends on the
			// locale's decimal separator and a non-numeric string throws. The RectTransform is
			// only null-checked; the fade runs on the CanvasGroup.
			RightPanelWin_tweener=color.DOFade(float.Parse(toAlpha),time);
			RightPanelWin_tweener.OnComplete(actionOver);
			RightPanelWin_tweener.SetEase(_ease);
			RightPanelWin_tweener.Play ();
		}
	}

	public void MDOLoacalAlphaFrom(RectTransform _RT,Vector3 To,float time,Color color,Ease _ease = Ease.Unset,bool AutoKill=false){
		if (_RT != null) {
			// Needs a Graphic on the same object and fades only toward the color's alpha; its RGB
			// is not used.
			RightPanelWin_tweener=_RT.GetComponent<Graphic>().DOFade(color.a,time);
			RightPanelWin_tweener.OnComplete(actionOver);
			RightPanelWin_tweener.SetEase(_ease);
			RightPanelWin_tweener.Play ();
		}
	}

	/// <summary>
	/// Empty hook that subclasses can override to react when a tween finishes.
	/// </summary>
	public virtual void actionOver(){}

}
