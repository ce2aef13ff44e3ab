using UnityEngine;
/// <summary>
/// スフィア購入用のコンポーネントクラス
/// </summary>
public class BuySphereObj : MonoBehaviour
{
    /// <summary>
    /// 初期化処理
    /// </summary>
    void Start()
    {
    }

    /// <summary>
    /// 更新処理
    /// </summary>
    void Update()
    {
    }
}
