// Replacement for PreviewLabs' file-based PlayerPrefs, written anew: the values live in memory, Flush
// writes them all to one file (a line each: type, key and value, tab-separated), and the next run
// reads that file back. The host chooses the file's folder; by default it is the working directory.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace PreviewLabs {

	public static class PlayerPrefs {
		public const string fileName = "PlayerPrefs.txt";
		private static string folder = ".";
		private static Dictionary<string, object> values;
		private static bool changed;

		// Points the preferences at another folder; its file is read on the next call.
		public static void useFolder(string path){
			folder = path;
			values = null;
			changed = false;
		}

		private static Dictionary<string, object> table {
			get {
				if(values == null){
					load();
				}
				return values;
			}
		}

		public static bool HasKey(string key){
			return table.ContainsKey(key);
		}

		public static int GetInt(string key){
			return table.TryGetValue(key, out object value) && value is int i ? i : 0;
		}

		public static string GetString(string key){
			return table.TryGetValue(key, out object value) && value is string s ? s : string.Empty;
		}

		public static bool GetBool(string key){
			return table.TryGetValue(key, out object value) && value is bool b && b;
		}

		public static void SetInt(string key, int value){
			set(key, value);
		}

		public static void SetString(string key, string value){
			set(key, value);
		}

		public static void SetBool(string key, bool value){
			set(key, value);
		}

		// The values are kept as plain text; the game only ever turns encryption off.
		public static void EnableEncryption(bool enabled){
		}

		private static void set(string key, object value){
			if(!table.TryGetValue(key, out object old) || !old.Equals(value)){
				table[key] = value;
				changed = true;
			}
		}

		public static void Flush(){
			if(!changed){
				return;
			}
			StringBuilder text = new StringBuilder();
			foreach(KeyValuePair<string, object> pair in table){
				string type = pair.Value is int ? "int" : pair.Value is bool ? "bool" : "string";
				text.Append(type + "\t" + escape(pair.Key) + "\t" + escape(pair.Value.ToString()) + "\n");
			}
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, fileName), text.ToString());
			changed = false;
		}

		private static void load(){
			values = new Dictionary<string, object>();
			string path = Path.Combine(folder, fileName);
			if(!File.Exists(path)){
				return;
			}
			foreach(string line in File.ReadAllLines(path)){
				string[] parts = line.Split('\t');
				if(parts.Length != 3){
					continue;
				}
				string key = unescape(parts[1]), value = unescape(parts[2]);
				if(parts[0] == "int"){
					values[key] = int.Parse(value);
				} else if(parts[0] == "bool"){
					values[key] = bool.Parse(value);
				} else {
					values[key] = value;
				}
			}
		}

		private static string escape(string s){
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");
		}

		private static string unescape(string s){
			StringBuilder plain = new StringBuilder();
			for(int i = 0; i < s.Length; i++){
				if(s[i] == '\\' && i + 1 < s.Length){
					i++;
					plain.Append(s[i] == 't' ? '\t' : s[i] == 'n' ? '\n' : s[i]);
				} else {
					plain.Append(s[i]);
				}
			}
			return plain.ToString();
		}
	}
}
