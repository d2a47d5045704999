using UnityEngine;

/// <summary>
/// 下落的绿帽子，落出屏幕后回收到SpawnManager
/// </summary>
public class GreenHatItem : MonoBehaviour
{
    public float moveSpeed;
    public bool isSp;

    private void Update()
    {
        transform.localPosition -= new Vector3(0, moveSpeed * Time.deltaTime);
        if (transform.localPosition.y >= -20) return;
        if (isSp)
        {
            Sigleton<SpawnManager>.Instance.UnSpawnSp(this);
        }
        else
        {
            Sigleton<SpawnManager>.Instance.UnSpawn(this);
        }
    }

    public void ResetTrailer()
    {
        GetComponent<TrailRenderer>().Clear();
    }
}
