/*
 * On Start, picks a random sprite and a random position inside its collider's bounds, both from
 * the RespRandomObjToMap singleton.
 */
using UnityEngine;

public class RespRandomObjMap : MonoBehaviour
{
    [SerializeField] private Collider _collider;
    [SerializeField] private SpriteRenderer _Sprite;

    void Start()
    {
        _Sprite.sprite = RespRandomObjToMap.Instance.RandomSprite();
        _Sprite.transform.position = RespRandomObjToMap.Instance.RandomResp(_collider);
    }

}
