/*
 * Holds one Input component, created in the static initializer on its own GameObject and returned
 * by GetInstance. Its OnAwake creates TouchPanel and Keyboard components on new GameObjects and
 * attaches them under it with SetParent.
 */
using UnityEngine;
using System;

namespace Evlelia {
public class Input : Object {

	//	class variable
	static Input f_instance = new GameObject("Input").AddComponent(typeof(Input)) as Input;

	//	instance variable
	public TouchPanel	touchPanel;
	public Keyboard		keyboard;
	
	//	constructor
	private Input() {
	}

	//	class function
	public static Input GetInstance() {
		return f_instance;
	}

	//	instance function
	public override void OnAwake() {
		SetName("Input");
		
		touchPanel = new GameObject("TouchPanel").AddComponent(typeof(TouchPanel)) as TouchPanel;
		touchPanel.SetParent(this);

		keyboard = new GameObject("Keyboard").AddComponent(typeof(Keyboard)) as Keyboard;
		keyboard.SetParent(this);
	}

}
}
