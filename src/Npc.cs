/*
 * Each frame after animation, replaces the current sprite with the same-named sprite loaded from
 * Resources path Npc/ plus Name plus Skin, so animator frames come from the chosen skin; it also
 * runs in the editor.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(Animator))]
[ExecuteInEditMode]
public class Npc : MonoBehaviour
{
    public string Name;
    public string Skin = "1";
    private Sprite[] _sprites;
    private SpriteRenderer _image;
    private Animator _animator;
    private string _path;

    private void Awake()
    {
        _image    = GetComponent<SpriteRenderer>();
        _animator = GetComponent<Animator>();
        Load();
    }

    private void Load()
    {
        string path = "Npc/" + Name + Skin;
        // Reloads only when Name or Skin changed, not every frame.
        if (!path.Equals(_path))
        {
            _path    = path;
            _sprites = Resources.LoadAll<Sprite>(_path);
        }
    }

    private void LateUpdate()
    {
        if (_image == null || _image.sprite == null) return;
        Load();
        string spriteName = _image.sprite.name;
        Sprite sprite = Array.Find(_sprites, item => item.name == spriteName);
        // With no same-named sprite in the skin, the animator's frame stays.
        if (sprite)
        {
            _image.sprite = sprite;
        }
    }
}
