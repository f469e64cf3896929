/*
 * Message window filled by GameUiController.ActivateIgMenu: SyncMessageWindow puts the text into
 * messageDesc and sets messageIcon's sprite by type.
 */
using UnityEngine;

public class MessageBoard : MonoBehaviour
{

    public UILabel messageDesc;
    public UISprite messageIcon;
    
    public enum MessageBoardType
    {
        CaveBlock = 0,
        Journal = 1,
        Information = 2,
        Personal = 3
    }


    void Start()
    {

    }


    public void SyncMessageWindow(string _message, MessageBoardType mType)
    {
        messageDesc.text = _message;

        // Each of the four types maps to one sprite name; any other value keeps the previous icon.
        switch (mType)
        {
            case MessageBoardType.CaveBlock:
            {
                messageIcon.spriteName = "Icon_roar";
            } 
            break;

            case MessageBoardType.Information:
            {
                messageIcon.spriteName = "Icon_clock";
            } 
            break;

            case MessageBoardType.Journal:
            {
                messageIcon.spriteName = "Icon_sam";
            } break;

            case MessageBoardType.Personal:
            {
                messageIcon.spriteName = "Icon_morgan";
            } break;
        }

    }
}
