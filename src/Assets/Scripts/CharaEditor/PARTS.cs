using UnityEngine;

// 体型スライダーの部位番号（セーブデータの番号と同じ）
public enum PARTS {
	HEIGHT = 0,	// 身長
	HEAD,		// 頭
	EYE,		// 目
	ARM,		// 腕
	BUST,		// 胸
	WAIST,		// 腰
	LEG,		// 足
}
