/*
 * Adds a half-transparent beer cursor sprite below this object and makes it pulse between alpha
 * 0.5 and 1 indefinitely with a ping-pong tween.
 */
using UnityEngine;

/// <summary>
/// ビアカーソル
/// </summary>
public class BeerCursorObject : SpriteObject
{
	//配置
	Vector3 CURSOR_POS = new Vector3(0.0f,-110.0f,0.0f);
	Vector3 CURSOR_SIZE = new Vector3(320.0f,240.0f,1.0f);
	
	//ビアカーソル
	public void appBeerCursor()
	{
		GameObject cursor = new GameObject();
		UISprite sprite = createObjectSprite(cursor,"Beer_Cursor","st02_beer_cursor");
		sprite.alpha = 0.5f;
		cursor.transform.parent = gameObject.transform;
		cursor.transform.localPosition = CURSOR_POS;
		cursor.transform.localScale = CURSOR_SIZE;
		TweenAlpha alpha = TweenAlpha.Begin(cursor,0.5f,1.0f);
		// PingPong makes the tween loop back and forth with no end, so each call leaves one more
		// permanently pulsing cursor.
		alpha.style = UITweener.Style.PingPong;
	}
}
