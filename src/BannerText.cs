/*
 * Shows a reward message on a banner. showBannerText writes the text, restarts the panel's
 * animation and plays one of four clips chosen by BannerType, and resetBanner clears the text and
 * stops the animation. Other scripts reach it through the static instance set in Awake.
 */
using UnityEngine;

public class BannerText : MonoBehaviour
{

    public static BannerText instance;

    public UISprite rewardTextPanel;
    public UILabel rewardTextLabel;
    private AudioSource _bannerAudio;

    public AudioClip soundNormal;
    public AudioClip soundGood;
	public AudioClip soundGreat;
	public AudioClip soundSuspence;

    public enum BannerType
    {
        Normal = 0,
        Good = 1,
		Great = 2,
		Suspense = 3
    }


    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // The AudioSource is fetched in Start, so showBannerText needs Start to have run before it
        // is called.
        _bannerAudio = GetComponent<AudioSource>();
    }

    public void resetBanner()
    {
        rewardTextLabel.text = string.Empty;
        rewardTextPanel.GetComponent<Animation>().Stop();
    }

    public void showBannerText(string rewardText, BannerType bType = BannerType.Normal)
    {
        rewardTextLabel.text = rewardText;
        rewardTextPanel.GetComponent<Animation>().Play();
        // Each BannerType plays its own clip through PlayOneShot, so a new clip can overlap one
        // that is still playing.
        switch (bType)
        {
            case BannerType.Normal:
                {
                    _bannerAudio.PlayOneShot(soundNormal);
                } break;

            case BannerType.Good:
                {
                	_bannerAudio.PlayOneShot(soundGood);
                } break;
				
			case BannerType.Great:
                {
                    _bannerAudio.PlayOneShot(soundGreat);
				} break;
				
			case BannerType.Suspense:
                {
                   	_bannerAudio.PlayOneShot(soundSuspence);
				} break;
            
        }

    }
}
