/*
 * Tracks the player's HP as a short and mirrors it on a slider. StartHP fills both to the max.
 * HurtPlayer subtracts damage and reports death to the game controller at zero or below.
 * ReginirationHP adds a tenth of the max HP, capped at the max.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHealth : MonoBehaviour
{
    [SerializeField] public short _playerCurHP;
    [SerializeField] private short _playerMaxHP = 100;

    [SerializeField] private Slider _playerHPSlider;

    public void StartHP()
    {
        _playerCurHP = _playerMaxHP;
        _playerHPSlider.maxValue = _playerMaxHP;
        _playerHPSlider.value = _playerCurHP;
    }

    public void HurtPlayer(short playerHurt)
    {
        _playerCurHP -= playerHurt;

        if (_playerCurHP <= 0)
        {
            _playerHPSlider.value = 0;
            GameController.Instance.DiePlayerController.DiePlayer();
        }
        
        RefreshHP();
    }
    
    private void RefreshHP()
    {
        _playerHPSlider.value = _playerCurHP;
    }
    
    public void ReginirationHP()
    {
        if (_playerCurHP < _playerMaxHP)
        {
            // E.g. with a max of 100 it adds 10, so 95 becomes 105 and is then capped to 100.
            _playerCurHP += (short)(_playerMaxHP / 10);
            if (_playerCurHP > _playerMaxHP)
            {
                _playerCurHP = _playerMaxHP;
            }
            RefreshHP();
        }
    }

}
