/*
 * Lazily creates one shared T the first time instance is read, then keeps returning that same
 * object.
 */
using UnityEngine;

/// <summary>
/// シングルトン基底（最初に使われた時に一つだけ作る）
/// </summary>
public class Singleton<T> where T : class, new() {
	private static T m_instance;

	public static T instance {
		get {
			if (m_instance == null) {
				m_instance = new T();
			}
			return m_instance;
		}
	}
}
