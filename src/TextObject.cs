/*
 * Holds a screen rect and one string for each language. getText returns the string for "en", "pt"
 * or "es", and an empty string for any other code.
 */
using UnityEngine;

public class TextObject {

	private Rect _rect;
	private string _en, _es, _pt;

	public TextObject(Rect rect, string en, string es, string pt){
		_rect = rect;
		_en = en;
		_es = es;
		_pt = pt;
	}

	public Rect getRect(){
		return _rect;
	}

	public string getText(string l){
		string toReturn = string.Empty;
		if(l == "en"){
			toReturn = _en;
		} else if(l == "pt"){
			toReturn = _pt;
		} else if(l == "es"){
			toReturn = _es;
		}
		return toReturn;
	}
}
