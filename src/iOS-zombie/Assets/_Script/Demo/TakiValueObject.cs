using UnityEngine;

//--------------
// 滝の評価表示（0:ジャスト 1:OK 2:失敗）：ランの評価表示と同じもの
//--------------

public class TakiValueObject : RunValueObject {
}
