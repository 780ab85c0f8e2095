/*
 * Singleton set in Awake that picks a random sprite from its array and a random point inside a
 * collider's x/z bounds at a fixed height.
 */
using UnityEngine;

public class RespRandomObjToMap : MonoBehaviour
{
    public static RespRandomObjToMap Instance;

    public void Awake()
    {
        Instance = this;
    }
    
    [SerializeField] private Sprite[] _sprites;

    public Vector3 RandomResp(Collider col)
    {
        // The float overload of Random.Range includes both bounds, so the point may lie on the
        // bounds' edge.
        return new Vector3(Random.Range(col.bounds.min.x, col.bounds.max.x), -0.71f,
            Random.Range(col.bounds.min.z, col.bounds.max.z));
    }

    public Sprite RandomSprite()
    {
        return _sprites[Random.Range(0, _sprites.Length)];
    }
}
