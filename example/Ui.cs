/*
 * Small helpers that build UI objects the way a scene holds them: RectTransform objects with
 * texts, buttons wired to their handlers, input fields and windows.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Ui
{
	// Where a closed GameWindow waits, off screen.
	public static readonly Vector2 OffScreen = new Vector2(0, 3000);

	public static GameObject Make(string name, Transform parent, params Type[] types)
	{
		var go = new GameObject(name, typeof(RectTransform));
		if (parent != null) go.transform.SetParent(parent, false);
		foreach (var type in types) go.AddComponent(type);
		return go;
	}

	public static Text Label(string name, Transform parent, string text)
	{
		var label = Make(name, parent, typeof(Text)).GetComponent<Text>();
		label.text = text;
		return label;
	}

	public static Button Button(string name, Transform parent, UnityAction onClick)
	{
		var button = Make(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
		if (onClick != null) button.onClick.AddListener(onClick);
		return button;
	}

	public static InputField Field(string name, Transform parent)
	{
		return Make(name, parent, typeof(InputField)).GetComponent<InputField>();
	}

	public static T Window<T>(string name, Transform parent) where T : Component
	{
		var window = Make(name, parent, typeof(T));
		((RectTransform)window.transform).anchoredPosition = OffScreen;
		return window.GetComponent<T>();
	}

	public static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(target, value);
	}
}
