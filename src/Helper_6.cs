using UnityEngine;
using System.Collections;

/// <summary>
/// 6人目のヘルパー。レベル・攻撃力・移動の処理はHelper_1と同じで、IDだけが違う。
/// </summary>
public class Helper_6 : Helper_1
{
    public Helper_6() {
        helperID = 6;
    }
}
