/*
 * Trigger that posts messageText to GameSystem's message board when the player's body enters. A
 * CaveBlock point turns the player back out of the cave and stays active while roarKill is false,
 * so it fires on every entry; once roarKill is true it deactivates without a message. Other types
 * show their message once, then deactivate.
 */
using UnityEngine;

public class MessagePoint : MonoBehaviour
{
    public string messageText;
    public MessageBoard.MessageBoardType messageType;

    PlayerController _player;

    void Start()
    {
        _player = PlayerController.instance;
    }

    void OnTriggerEnter(Collider c)
    {
        if (c.CompareTag("PlayerBody"))
        {
            if (messageType == MessageBoard.MessageBoardType.CaveBlock)
            {
                if (!_player.roarKill)
                {
                    _player.WalkOutOfCave(false);
                    GameSystem.instance.showMessageBoard(messageText, messageType);
                }
                else
                {
                    transform.gameObject.SetActive(false);
                }
            }
            else
            {
                GameSystem.instance.showMessageBoard(messageText, messageType);
                transform.gameObject.SetActive(false);
            }
        }
    }
}
