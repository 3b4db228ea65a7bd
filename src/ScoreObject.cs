/// <summary>
/// Immutable holder of one score entry's five fields as strings; getString joins them with
/// semicolons in the order score, cigs, makes, combo, time, e.g. "120;4;3;2;95", and does not
/// escape a semicolon inside a field.
/// </summary>
public class ScoreObject {
	private string _score = string.Empty;
	private string _cigs = string.Empty;
	private string _makes = string.Empty;
	private string _combo = string.Empty;
	private string _time  = string.Empty;

	public ScoreObject(string score, string cigs, string makes,
	                   string combo, string time){
		_score = score;
		_cigs = cigs;
		_makes = makes;
		_combo = combo;
		_time = time;
	}

	public string getScore() {
		return _score;
	}

	public string getCombo() {
		return _combo;
	}

	public string getCigs() {
		return _cigs;
	}

	public string getMakes() {
	   return _makes;
	}

	public string getTime() {
	   return _time;
	}

	public string getString() {
		string str = string.Empty;
		str += _score + ";";
		str += _cigs + ";";
		str += _makes + ";";
		str += _combo + ";";
		str += _time;
		return str;
	}
}
