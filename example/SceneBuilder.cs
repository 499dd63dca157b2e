// The host's part of the game's two Unity scenes, Splash and MainGame, built in code as the engine would
// load them: every empty serialized reference gets a new object (recursively), prefabs are built outside
// the live scene, then the values only the scene knows are set, and only after that Awake runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using frame8.ScrollRectItemsAdapter.Util.GridView;
using NewCrossPromotion;
using RenneVio.Sdb;

/// <summary>
/// Each scene is built between Begin and End: roots are made and registered first, hand-made
/// children are set on them, Fill creates the rest, SetValues adds fixed numbers, and End wires
/// animation events before EngineHost finishes the load.
/// </summary>
public static class SceneBuilder
{
    /// <summary>
    /// Every empty array or list of engine objects gets six elements, and recursion through Fill,
    /// Build and Make stops past depth twelve, where Fill returns and Make gives null.
    /// </summary>
    const int ArraySize = 6, MaxDepth = 12;
    /// <summary>
    /// DeclaredOnly because Fill and Find walk the base types themselves, so each level's fields
    /// are read once.
    /// </summary>
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    /// <summary>
    /// The open generic Resources.Load&lt;T&gt;(string), closed per field type in Make.
    /// </summary>
    static readonly MethodInfo load = Array.Find(typeof(Resources).GetMethods(),
        m => m.Name == "Load" && m.IsGenericMethodDefinition && m.GetParameters().Length == 1);
    /// <summary>
    /// One component per type for roots and for types with a static Instance member; Make returns
    /// it for every field of that type instead of building a new one.
    /// </summary>
    static readonly Dictionary<Type, Component> shared = new Dictionary<Type, Component>();
    /// <summary>
    /// Every component added during the current build, in order; One&lt;T&gt; searches it and End
    /// wires its animation events.
    /// </summary>
    static readonly List<Component> built = new List<Component>();

    // Components whose code plays clips on an Animator of their own object, or colours its Image.
    static readonly HashSet<string> animated = new HashSet<string> { "Title", "LevelClearPopup", "StageClearPopup",
        "NewStagePopup", "Tutorial2Popup", "DailyRewardPopup", "LuckyWhellPopup", "AnswerCellParent", "AnswerCell",
        "CurrentText", "PlagObj" };
    static readonly HashSet<string> imaged = new HashSet<string> { "CountryColorObject", "ColorChangeObject" };

    // Grid cell prefabs carry the cell component on the root, with the views as the first child.
    static readonly Dictionary<Type, Type> gridCells = new Dictionary<Type, Type> {
        { typeof(LevelScroll), typeof(LevelCell) }, { typeof(DictionaryScrollView), typeof(DictionaryText) },
        { typeof(WorldMapScrollView), typeof(WorldMapCell) } };

    // The animation events of the scene's clips: component, state, seconds into the clip, method.
    static readonly (string type, string state, float time, string method)[] events = {
        ("LevelClearPopup", "LevelClearPopup", 0.5f, "SetReview"), ("LevelClearPopup", "LevelClearPopup", 0.8f, "UpdateGauge"),
        ("LevelClearPopup", "LevelClearPopup2", 0.3f, "PlayBannerVideo"), ("LevelClearPopup", "LevelClearPopup2", 0.5f, "OnBackkey"),
        ("LevelClearPopup", "LevelClearPopup3", 0.2f, "PlayFullSound"), ("LevelClearPopup", "LevelClearPopup3", 0.6f, "PlaySound"),
        ("StageClearPopup", "StageClearPopup", 0.4f, "PlayStampSound"), ("StageClearPopup", "StageClearPopup", 0.6f, "PlayEffectSound"),
        ("StageClearPopup", "StageClearPopup", 0.8f, "PlayBannerVideo"), ("StageClearPopup", "StageClearPopup", 1f, "OnBackkey"),
        ("AnswerCellParent", "AnswerCellParent", 0.3f, "PlayParticle"),
        ("CurrentText", "Clear", 0.5f, "AnimEnd"), ("CurrentText", "Shake", 0.5f, "AnimEnd"), ("CurrentText", "Bonus", 0.5f, "AnimEnd"),
        ("DailyRewardPopup", "DailyReward2", 0.3f, "PlaySound"), ("LuckyWhellPopup", "LWAfter1", 0.5f, "GetCoin"),
        ("PlagObj", "OnPlag2", 0.4f, "OnStarParticle") };

    // One popup per PopupType, in the enum's order.
    static readonly Type[] popups = { typeof(LevelClearPopup), typeof(StageClearPopup), typeof(WorldMapPopup),
        typeof(NewStagePopup), typeof(AdsPopup), typeof(StorePopup), typeof(SettingPopup), typeof(DailyRewardPopup),
        typeof(LuckyWhellPopup), typeof(BonusWordPopup), typeof(DictionaryPopup), typeof(TutorialPopup),
        typeof(Tutorial2Popup), typeof(ADRemovePopup), typeof(HintPopup), typeof(Tutorial3Popup), typeof(AsyncAskPopup),
        typeof(Tutorial4Popup) };

    public static void BuildSplash()
    {
        Begin();
        var roots = new[] { Root(typeof(Splash)), Root(typeof(SoundManager)) };
        foreach (var r in roots) Fill(r, r, r.transform, 0);
        End();
    }

    public static void BuildMainGame()
    {
        Begin();
        var roots = new List<Component>();
        // All roots exist before anything is filled, so a field of a root's type anywhere in the
        // scene gets that root from shared.
        foreach (var t in new[] { typeof(Main), typeof(CoinManager), typeof(GameServiceManager), typeof(BillingManager2),
            typeof(BackKeyManager), typeof(AdManager), typeof(NotificationManager), typeof(SceneManager), typeof(PopupManager),
            typeof(LocalizeFont), typeof(NewCrossPromotionManager), typeof(ProtectedPromplems) })
            roots.Add(Root(t));

        var scenes = new SceneDictionary();
        var sceneParent = Get<SceneManager>().transform;
        // The five screens are built and filled under SceneManager and handed to it keyed by
        // SCENE_KIND.
        scenes[SCENE_KIND.SPLASH] = (SceneBase)Build(typeof(Title), "Title", sceneParent, 0);
        scenes[SCENE_KIND.STAGE] = (SceneBase)Build(typeof(StageMenu), "StageMenu", sceneParent, 0);
        scenes[SCENE_KIND.LEVEL] = (SceneBase)Build(typeof(LevelMenu), "LevelMenu", sceneParent, 0);
        scenes[SCENE_KIND.INGAME] = (SceneBase)Build(typeof(InGameManager), "InGameManager", sceneParent, 0);
        scenes[SCENE_KIND.WORLDMAP] = (SceneBase)Build(typeof(WorldMap), "WorldMap", sceneParent, 0);
        Set(Get<SceneManager>(), "sceneDic", scenes);
        // removeAdBtn is StageMenu's filled adsBtn object, so both fields refer to one object.
        Get<Main>().removeAdBtn = (GameObject)Field(scenes[SCENE_KIND.STAGE], "adsBtn");
        Set(Get<SceneManager>(), "startScene", SCENE_KIND.SPLASH);

        var pm = Get<PopupManager>();
        // The CanvasScaler gets its own child of PopupManager and becomes the parent of every
        // popup and of the loading popup.
        var canvas = (CanvasScaler)Build(typeof(CanvasScaler), "PopupCanvas", pm.transform, 0);
        var dic = new PopupDictionary();
        for (int i = 0; i < popups.Length; i++)
            dic[(PopupType)i] = (PopupBase)Build(popups[i], popups[i].Name, canvas.transform, 0);
        Set(pm, "_popupDic", dic);
        Set(pm, "_scaler", canvas);
        Set(pm, "loadingPopup", Build(typeof(LoadingPopup), "LoadingPopup", canvas.transform, 0).gameObject);

        var coin = Get<CoinManager>();
        coin.canvas = coin.GetComponent<CanvasGroup>();
        coin.colors = new Color(0.3f, 0.3f, 0.3f, 1f);
        coin.coinParticle = new ParticleSystem[2];
        // The array is already non-empty when Fill reaches CoinManager, so Fill leaves these two
        // particle objects alone.
        for (int i = 0; i < 2; i++)
            coin.coinParticle[i] = Build(typeof(ParticleAttractorLinear), "coinParticle" + i, coin.transform, 0).GetComponent<ParticleSystem>();

        var promo = Get<NewCrossPromotionManager>();
        promo.downInter = promo.downVideo = promo.downBannerVideo = true;
        var banners = new BannerVideo[2];
        for (int i = 0; i < 2; i++)
            banners[i] = (BannerVideo)Build(typeof(BannerVideo), "bannerVideo" + i, promo.transform, 0);
        Set(promo, "_bannerVideo", banners);

        // Filling roots last leaves the values set above in place, since Fill only replaces null,
        // empty or destroyed values and fills into existing serializable objects.
        foreach (var r in roots) Fill(r, r, r.transform, 0);

        // SetValues comes after Fill because One<T> searches the components Fill created.
        SetValues();
        End();
    }

    // What only the scene knows.
    static void SetValues()
    {
        // One<T> takes the first built component of that type and gives null when there is none,
        // so these lines need the screens and popups built above.
        var main = Get<Main>();
        main.commonSetting = SdbManager.GetSdbOrNull<CommonSetting>();
        One<LevelMenu>().stage = 1;

        var billing = Get<BillingManager2>();
        billing.consumableProductsID = new[] { "coin_pack1", "coin_pack2", "coin_pack3", "coin_pack4", "coin_pack5" };
        billing.nonConsumableProductsID = new[] { "remove_ad" };

        ((Component)Field(Get<NewCrossPromotionManager>(), "_crossIntersitial")).gameObject.SetActive(false);

        var scroll = One<StageScrollView>();
        Set(scroll, "snappingTime", 0.3f);
        Set(scroll, "toNextDistance", 0.1f);
        Set(One<NewStagePopup>(), "balloonSpeed", 500f);
        Set(One<StorePopup>(), "_eachSizeY", 150f);
        Set(One<StorePopup>(), "_spawnStartY", -100f);
        One<CurrentText>().offset = 40f;
        // The bonus word list sits in the group that the guide hides.
        ((Transform)Field(One<BonusWordPopup>(), "content")).SetParent(((CanvasGroup[])Field(One<BonusWordPopup>(), "groups"))[0].transform, false);

        var setting = One<SettingPopup>();
        Set(setting, "noneSelectedColor", new[] { Color.gray, Color.white });
        Set(setting, "selectedColor", new[] { Color.white, new Color(0.2f, 0.6f, 1f, 1f) });
        Set(setting, "smOnOffColor", new[] { new Color(0.2f, 0.6f, 1f, 1f), Color.gray });

        // Both tables' percents add up to 100: 40+30+20+10 here, 30+25+20+12+8+5 for the lucky
        // wheel.
        One<DailyRewardPopup>().valuePercents = new List<ValuePercent> { new ValuePercent { val = 10, per = 40 },
            new ValuePercent { val = 20, per = 30 }, new ValuePercent { val = 30, per = 20 }, new ValuePercent { val = 50, per = 10 } };
        Set(One<LuckyWhellPopup>(), "valuePercents", new[] { new ValuePercent { val = 10, per = 30 },
            new ValuePercent { val = 20, per = 25 }, new ValuePercent { val = 30, per = 20 }, new ValuePercent { val = 50, per = 12 },
            new ValuePercent { val = 100, per = 8 }, new ValuePercent { val = 200, per = 5 } });

        // Cells per row and cell size for each scroll adapter; the level list, for example, lays
        // out five 200×200 cells a row.
        Grid(One<LevelScroll>(), "contentTrs", 5, new Vector2(200f, 200f));
        Grid(One<DictionaryScrollView>(), "contentTrs", 1, new Vector2(600f, 80f));
        Grid(One<WorldMapScrollView>(), "contentTrs", 3, new Vector2(340f, 420f));
    }

    /// <summary>
    /// Points the adapter's GridParams at the adapter's own content transform, read from the named
    /// field.
    /// </summary>
    static void Grid(Component adapter, string content, int perRow, Vector2 size)
    {
        var p = (GridParams)Field(adapter, "_Params");
        p.content = (RectTransform)Field(adapter, content);
        p.cellsPerRow = perRow;
        p.cellSize = size;
    }

    /// <summary>
    /// Clears both registries so nothing from an earlier build carries into this one.
    /// </summary>
    static void Begin()
    {
        EngineHost.BeginLoad();
        shared.Clear();
        built.Clear();
    }

    /// <summary>
    /// Every type named in events is also in animated, so Add gave its object an Animator; each
    /// matching component gets each of its rows added.
    /// </summary>
    static void End()
    {
        foreach (var c in built)
            foreach (var e in events)
                if (c != null && c.GetType().Name == e.type)
                    c.GetComponent<Animator>().AddEvent(e.state, e.time, e.method);
        built.Clear();
        shared.Clear();
        EngineHost.EndLoad();
    }

    /// <summary>
    /// Throws KeyNotFoundException when no root or singleton of type T was registered in this
    /// build.
    /// </summary>
    public static T Get<T>() where T : Component { return (T)shared[typeof(T)]; }

    static T One<T>() where T : Component { return (T)built.Find(c => c is T); }

    static Component Root(Type t)
    {
        // A parentless object registered in shared, so later fields of type t reuse it.
        var c = Add(NewObject(t.Name, null), t);
        shared[t] = c;
        return c;
    }

    static GameObject NewObject(string name, Transform parent)
    {
        var go = new GameObject(name);
        // Every built object carries a RectTransform, so its transform is one; worldPositionStays
        // false keeps local values on parenting.
        go.AddComponent<RectTransform>();
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// A new child object carrying a component of type t, its serialized references filled.
    /// </summary>
    public static Component Build(Type t, string name, Transform parent, int depth)
    {
        var go = NewObject(name, parent);
        // A Transform field gets the new object's own transform, not a component.
        if (typeof(Transform).IsAssignableFrom(t)) return go.transform;
        var c = Add(go, t);
        Fill(c, c, go.transform, depth + 1);
        return c;
    }

    static Component Add(GameObject go, Type t)
    {
        // Animator or Image is added first for the listed type names, so the component finds them
        // on its object.
        if (animated.Contains(t.Name) && go.GetComponent<Animator>() == null) go.AddComponent<Animator>();
        if (imaged.Contains(t.Name) && go.GetComponent<Image>() == null) go.AddComponent<Image>();
        var c = go.AddComponent(t);
        built.Add(c);
        // A type with a public static Instance member, declared or inherited, is registered as
        // shared so every reference reuses this one.
        if (t.GetMember("Instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy).Length > 0)
            shared[t] = c;
        return c;
    }

    /// <summary>
    /// Fill's walk up the base types stops at object or any UnityEngine type, leaving MonoBehaviour
    /// and its bases alone.
    /// </summary>
    static bool IsEngine(Type t) { return t == typeof(object) || (t.Namespace ?? "").StartsWith("UnityEngine"); }

    /// <summary>
    /// Fills every empty serialized field of o (public or [SerializeField], base classes too) that holds
    /// engine objects, and the plain [Serializable] objects inside it.
    /// </summary>
    static void Fill(object o, Component owner, Transform parent, int depth)
    {
        if (depth > MaxDepth) return;
        for (var t = o.GetType(); t != null && !IsEngine(t); t = t.BaseType)
            foreach (var f in t.GetFields(Fields))
            {
                // Follows Unity's serialization rules: skips readonly and [NonSerialized] fields
                // and non-public ones without [SerializeField].
                if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                // et is the element type of an array or List<T>, otherwise null.
                Type ft = f.FieldType, et = ft.IsArray ? ft.GetElementType()
                    : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
                object v = f.GetValue(o);
                // A field with "prefab" in its name in any case, or plagObj, gets an object built
                // outside the scene.
                bool prefab = f.Name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0 || f.Name == "plagObj";
                if (o is AnswerCell && f.Name == "textObj")
                {
                    // A cell's letter shows only through its open answer or hint block.
                    f.SetValue(o, new[] { "answerBlock", "hintBlock" }.Select(block =>
                        (Text)Build(typeof(Text), "text", ((GameObject)Field(o, block)).transform, depth)).ToArray());
                }
                else if (ft == typeof(ContentSizeFitter) && t.GetFields(Fields).Select(x => x.GetValue(o)).OfType<Text>().FirstOrDefault() is Text sized)
                {
                    // A fitter sizes the text beside it, on that text's own object.
                    f.SetValue(o, sized.gameObject.AddComponent<ContentSizeFitter>());
                }
                else if (ft == typeof(string))
                {
                    // Null strings become empty; set strings stay.
                    if (v == null) f.SetValue(o, "");
                }
                else if (et != null)
                {
                    // Filled collections stay; otherwise engine element types get six made
                    // elements named after the field, x0 to x5 for a field x, and other element
                    // types an empty collection.
                    if (v != null && ((ICollection)v).Count > 0) continue;
                    int n = typeof(UnityEngine.Object).IsAssignableFrom(et) ? ArraySize : 0;
                    var list = ft.IsArray ? Array.CreateInstance(et, n) : (IList)Activator.CreateInstance(ft);
                    for (int i = 0; i < n; i++)
                    {
                        var e = Make(et, f.Name + i, owner, parent, depth, prefab);
                        if (ft.IsArray) list[i] = e; else list.Add(e);
                    }
                    f.SetValue(o, list);
                }
                else if (typeof(UnityEngine.Object).IsAssignableFrom(ft))
                {
                    // Unity's overloaded comparison treats destroyed objects as null, so they are
                    // replaced as well as unset ones.
                    if (!(v is UnityEngine.Object uo && uo != null)) f.SetValue(o, Make(ft, f.Name, owner, parent, depth, prefab));
                }
                else if (ft.IsClass && ft.IsDefined(typeof(SerializableAttribute)) && !ft.IsAbstract
                    && !typeof(IDictionary).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
                {
                    // Plain serializable classes with a public parameterless constructor are
                    // created if null and filled one level deeper, their engine objects going
                    // under the same parent with the same owner.
                    if (v == null) f.SetValue(o, v = Activator.CreateInstance(ft));
                    Fill(v, owner, parent, depth + 1);
                }
            }
    }

    static object Make(Type t, string name, Component owner, Transform parent, int depth, bool prefab)
    {
        // Assets come without building: ScriptableObjects from SdbManager.GetSdbOrNull<T>, other
        // non-component types from Resources.Load<T> with the field name as path.
        if (typeof(ScriptableObject).IsAssignableFrom(t))
            return typeof(SdbManager).GetMethod("GetSdbOrNull").MakeGenericMethod(t).Invoke(null, null);
        if (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t))
            return load.MakeGenericMethod(t).Invoke(null, new object[] { name });
        // Shared roots and singletons win over building.
        if (shared.TryGetValue(t, out var one)) return one;
        // myAnim and recTr point at the owner's own Animator and transform, myAnim only when an
        // Animator is already there.
        if (t == typeof(Animator) && name == "myAnim" && owner.GetComponent<Animator>() != null) return owner.GetComponent<Animator>();
        if (t == typeof(RectTransform) && name == "recTr") return owner.transform;
        // An abstract Graphic is built as an Image; any other abstract type is left null.
        if (t.IsAbstract) t = typeof(Graphic).IsAssignableFrom(t) ? typeof(Image) : null;
        if (t == null || depth > MaxDepth) return null;
        // Scene fields get a child under parent; a GameObject field gets a bare object.
        if (!prefab)
        {
            var c = t == typeof(GameObject) ? null : Build(t, name, parent, depth);
            return c != null ? c : (object)NewObject(name, parent);
        }
        // Prefabs start parentless and go through EngineHost.MakePrefab; for a grid owner's
        // Transform field the root carries the cell component, filled under a "views" child, and
        // the root's transform is returned.
        var root = NewObject(name, null);
        object made = root;
        if (gridCells.TryGetValue(owner.GetType(), out var cell) && typeof(Transform).IsAssignableFrom(t))
        {
            var views = NewObject("views", root.transform);
            var c = Add(root, cell);
            Fill(c, c, views.transform, depth + 1);
            made = root.transform;
        }
        else if (typeof(Transform).IsAssignableFrom(t)) made = root.transform;
        else if (t != typeof(GameObject))
        {
            var c = Add(root, t);
            Fill(c, c, root.transform, depth + 1);
            made = c;
        }
        EngineHost.MakePrefab(root);
        return made;
    }

    static FieldInfo Find(object o, string name)
    {
        // Walks base types because Fields is DeclaredOnly; throws MissingFieldException naming the
        // object's type when no level declares the name.
        for (var t = o.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(name, Fields);
            if (f != null) return f;
        }
        throw new MissingFieldException(o.GetType().Name, name);
    }

    /// <summary>
    /// Reads fields by name whatever their access; Commands.Board uses it for the board's pools.
    /// </summary>
    public static object Field(object o, string name) { return Find(o, name).GetValue(o); }

    public static void Set(object o, string name, object value) { Find(o, name).SetValue(o, value); }
}
