/*
 * Bundles a trophy's slug, icon style and title with a TextObject. getText passes the language
 * code on to that TextObject, so an unknown code gives an empty string.
 */
using UnityEngine;

public class TrophyObject {

	private GUIStyle _icon;
	private string _title;
	private TextObject _textObject;
	private string _slug;

	public TrophyObject(string slug, GUIStyle icon, string title, TextObject textObject){
		_slug = slug;
		_icon = icon;
		_title = title;
		_textObject = textObject;
	}
	public GUIStyle getIcon(){
		return _icon;
	}
	public string getTitle(){
		return _title;
	}
	public string getSlug(){
		return _slug;
	}
	public string getText(string lang){
		return _textObject.getText(lang);
	}
}
