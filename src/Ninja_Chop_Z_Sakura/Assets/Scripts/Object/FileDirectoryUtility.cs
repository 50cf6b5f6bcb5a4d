using UnityEngine;
using System.IO;

/// <summary>
/// フォルダとファイルの操作
/// </summary>
public class FileDirectoryUtility {

	/// <summary>
	/// フォルダが無ければ作る
	/// </summary>
	public void SafeCreateDirectory(string path) {
		Directory.CreateDirectory(path);
	}

	/// <summary>
	/// フォルダ内のパターンに合うファイルを消す
	/// </summary>
	public void DeleteDirectoryFiles(string path, string pattern) {
		foreach (string file in Directory.GetFiles(path, pattern)) {
			File.Delete(file);
		}
	}
}
