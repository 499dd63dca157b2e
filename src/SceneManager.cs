/*
 * Switches between screen objects kept in a serialized map from SCENE_KIND to SceneBase.
 * InitSceneManager must run first: it PreInits every mapped scene, then shows and Inits the start
 * scene. After that, ChangeScene releases and hides the current scene before it initializes and
 * shows the next one.
 */
using RenneVio.Patterns;
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class SceneDictionary : SerializableDictionary<SCENE_KIND, SceneBase> {

} 

public class SceneManager : Singleton<SceneManager> {
    [SerializeField] private SceneDictionary sceneDic;
    [SerializeField] private SCENE_KIND startScene;
    [SerializeField] private SCENE_KIND currentScene;

    public SceneBase CurrentSceneObj { get { return sceneDic[currentScene]; } }
    public SCENE_KIND CurrentSceneKind { get { return currentScene; } }

    public void InitSceneManager() {
        foreach(var pair in sceneDic) {
            pair.Value.PreInit();
        }
        sceneDic[startScene].SetActiveCanvasGroup(true);
        sceneDic[startScene].Init();
        currentScene = startScene;
    }
    
    public void ChangeScene(SCENE_KIND scene) {
        sceneDic[currentScene].Release();
        sceneDic[currentScene].SetActiveCanvasGroup(false);
        
        currentScene = scene;
        sceneDic[currentScene].Init();
        sceneDic[currentScene].SetActiveCanvasGroup(true);
        
        // Fonts are reapplied after each switch so the newly shown scene uses the current
        // language.
        LocalizeFont.Instance.SetLocalize();
    }
}
