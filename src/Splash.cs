/*
 * Start screen: it initialises game data and sound, shows a label for the saved language, and
 * loads the MainGame scene two seconds later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using RenneVio.Patterns;
using RenneVio.Sdb;

using I2.Loc;

public class Splash : MonoBehaviour
{
    [SerializeField]
    Text language;

    void Start()
    {
        GameDataManager.Instance.PreInit();
        Singleton<SoundManager>.Instance.InitSoundManager();

        // Only the indexes 0, 1 and 2 set a label. Any other index leaves the text unchanged.
        switch (GameDataManager.userInfoCache.currentLan)
        {
            case 0 : language.text = "한국어"; break;
            case 1 : language.text = "영어"; break;
            case 2 : language.text = "일본어"; break;
        }

        // Invoke finds ChangeScene by its name, so the method must keep that name.
        Invoke("ChangeScene", 2f);
    }

    void Update()
    {
        
    }


    public void ChangeScene()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("MainGame");
    }

}
