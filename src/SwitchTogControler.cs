/*
 * Mirrors the toggle's state by showing one label and sliding the dot.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class SwitchTogControler : MonoBehaviour {
	public Toggle toggle;
	public GameObject OpenText, CloseText;
	public Transform sliderDot;
	public void switchToggle(){
		OpenText.SetActive(toggle.isOn);
		CloseText.SetActive(!toggle.isOn);
		// On slides the dot to local x 13, off to -13.
		float move = toggle.isOn?  13 : -13;
		sliderDot.DOLocalMoveX(move, .15f).SetEase(Ease.Flash);
	}
}
