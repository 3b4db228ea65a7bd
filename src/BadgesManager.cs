/*
 * Keeps seven play counters as static fields, each mirrored in PreviewLabs.PlayerPrefs under its
 * own string key. Start loads every stored value into its field, or seeds a missing key with 0,
 * then flushes once. Each add method changes its field and writes the new total with SetInt, but
 * none of them flushes; commitChanges does that. Because the fields start at 0, Start should run
 * before any add method, so that totals build on the stored values rather than overwriting them.
 */
using UnityEngine;

public class BadgesManager : MonoBehaviour {

	/// <summary>
	/// Static, so every instance and caller shares one count for the whole session; an unset field
	/// is 0.
	/// </summary>
	public static int cigarroEntregue;
	public static int maquiagemEntregue = 0;
	public static int redScore;
	public static int veeScore;
	public static int bothScore;
	public static int nickyUsed;
	public static int piperUsed;

	/// <summary>
	/// For a missing key the field is left unchanged and 0 is stored, so field and stored value
	/// agree for a new save.
	/// </summary>
	void Start(){
		// inicia se necessário
		if (!PreviewLabs.PlayerPrefs.HasKey ("maquiagem_entregue")) {
			PreviewLabs.PlayerPrefs.SetInt ("maquiagem_entregue", 0);
		} else {
			maquiagemEntregue = PreviewLabs.PlayerPrefs.GetInt ("maquiagem_entregue");
		}
		if (!PreviewLabs.PlayerPrefs.HasKey ("cigarro_entregue")) {
			PreviewLabs.PlayerPrefs.SetInt ("cigarro_entregue", 0);
		} else {
			cigarroEntregue = PreviewLabs.PlayerPrefs.GetInt ("cigarro_entregue");
		}
		if (!PreviewLabs.PlayerPrefs.HasKey ("red_score")) {
			PreviewLabs.PlayerPrefs.SetInt ("red_score", 0);
		} else {
			redScore = PreviewLabs.PlayerPrefs.GetInt ("red_score");
		}
		if (!PreviewLabs.PlayerPrefs.HasKey ("vee_score")) {
			PreviewLabs.PlayerPrefs.SetInt ("vee_score", 0);
		} else {
			veeScore = PreviewLabs.PlayerPrefs.GetInt ("vee_score");
		}
		if (!PreviewLabs.PlayerPrefs.HasKey ("both_score")) {
			PreviewLabs.PlayerPrefs.SetInt ("both_score", 0);
		} else {
			bothScore = PreviewLabs.PlayerPrefs.GetInt ("both_score");
		}
		if (!PreviewLabs.PlayerPrefs.HasKey ("nicky_used")) {
			PreviewLabs.PlayerPrefs.SetInt ("nicky_used", 0);
		} else {
			nickyUsed = PreviewLabs.PlayerPrefs.GetInt ("nicky_used");
		}
		if (!PreviewLabs.PlayerPrefs.HasKey ("piper_used")) {
			PreviewLabs.PlayerPrefs.SetInt ("piper_used", 0);
		} else {
			piperUsed = PreviewLabs.PlayerPrefs.GetInt ("piper_used");
		}

		//Salva os valores nas preferências
		PreviewLabs.PlayerPrefs.Flush ();
	}

	/// <summary>
	/// Prints the in-memory fields, which may hold writes that commitChanges has not yet flushed.
	/// </summary>
	static void logBadgeStats(){
		Debug.Log ("maquiagem_entregue: " + maquiagemEntregue);
		Debug.Log ("cigarro_entregue: " + cigarroEntregue);
		Debug.Log ("red_score: " + redScore);
		Debug.Log ("vee_score: " + veeScore);
		Debug.Log ("both_score: " + bothScore);
		Debug.Log ("nicky_used: " + nickyUsed);
		Debug.Log ("piper_used: " + piperUsed);
	}

	public static void addCigarette(){
		cigarroEntregue++;
		PreviewLabs.PlayerPrefs.SetInt ("cigarro_entregue",cigarroEntregue);
	}
	public static void addMakeup(){
		maquiagemEntregue++;
		PreviewLabs.PlayerPrefs.SetInt ("maquiagem_entregue", maquiagemEntregue);
	}

	/// <summary>
	/// s may be negative; for example redScore 10 and s = 5 stores 15 under "red_score".
	/// </summary>
	public static void addRedScore(int s){
		redScore = redScore + s;
		PreviewLabs.PlayerPrefs.SetInt ("red_score", redScore);
	}
	public static void addVeeScore(int s){
		veeScore = veeScore + s;
		PreviewLabs.PlayerPrefs.SetInt ("vee_score", veeScore);
	}
	public static void addBothScore(int s){
		bothScore = bothScore + s;
		PreviewLabs.PlayerPrefs.SetInt ("both_score", bothScore);
	}
	public static void addNickyUse(){
		nickyUsed++;
		PreviewLabs.PlayerPrefs.SetInt ("nicky_used", nickyUsed);
	}
	public static void addPiperUse(){
		piperUsed++;
		PreviewLabs.PlayerPrefs.SetInt ("piper_used", piperUsed);
	}

	/// <summary>
	/// Call after a batch of add calls so their SetInt writes are flushed.
	/// </summary>
	public static void commitChanges(){
		PreviewLabs.PlayerPrefs.Flush ();

	}
}
