/*
 * Shows a one-time prompt to turn music on or off. If LoginInfo marks the prompt as already shown,
 * it hides at once; otherwise click sounds stay off until a choice is made. Either button applies
 * the choice to both background and click music.
 */
using UnityEngine;

class SelmelinMusic : MonoBehaviour
{
    public GameObject go_musicOpen;
    public GameObject go_musicClose;

    void Awake()
    {
        UIEventListener.Get(go_musicOpen).onClick = MusicShow;
        UIEventListener.Get(go_musicClose).onClick = MusicClose;
    }

    void Start()
    {
        if (LoginInfo.m_bMusicWindoShown)
        {
            NGUITools.SetActive(gameObject, false);
            return;
        }
        MusicPlayer.ShowClickMusic(false);

    }

    void MusicShow(GameObject go)
    {
        // Both music flags are set together, applied through MusicPlayer, and the prompt is hidden
        // and marked as shown.
        CommonData.Login.bMuisicBgOn = true;
        CommonData.Login.bMuisicClickOn = true;
        MusicPlayer.ShowClickMusic(true);
        MusicPlayer.ShowbgMusic(true);
        NGUITools.SetActive(gameObject, false);
        LoginInfo.m_bMusicWindoShown = true;
    }

    void MusicClose(GameObject go)
    {
        CommonData.Login.bMuisicBgOn = false;
        CommonData.Login.bMuisicClickOn = false;
        MusicPlayer.ShowClickMusic(false);
        MusicPlayer.ShowbgMusic(false);
        NGUITools.SetActive(gameObject, false);
        LoginInfo.m_bMusicWindoShown = true;
    }
}
