/*
 * Wires a built hierarchy the way serialized references would. Fill first adds the components
 * listed in SelfNeeds to every object, then passes each script to FillObject, which asks Make for
 * a value for each empty serialized field. Make tries, in order: a registered prefab factory, a
 * config held by Launch, a new named asset, an object found by Find or a child made under the
 * owner, and a new [Serializable] instance. It calls Fill again on what it makes, so filling
 * spreads into prefab copies and new children. The shared _done set stops any object being filled
 * twice, and the tables keyed "Class.field" steer single fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Stands in for what the editor's inspector holds: fills each null serialized field of type GameObject,
/// Transform or a component, and each prefab or sprite reference, so the scripts find what they read.
/// </summary>
public class SceneFill
{
    /// <summary>
    /// Where a prefab copy goes when its factory leaves it without a parent.
    /// </summary>
    private readonly Transform _prefabRoot;
    /// <summary>
    /// Prefab factories keyed by "Class.field"; each is handed the name the copy should carry.
    /// </summary>
    private readonly Dictionary<string, Func<string, GameObject>> _prefabs;
    /// <summary>
    /// Element counts for array and list fields, keyed by "Class.field"; a key that is absent means
    /// zero.
    /// </summary>
    private readonly Dictionary<string, int> _sizes;
    /// <summary>
    /// Every script or value already filled, compared by reference; it ends the recursion when Make
    /// fills an object that leads back to one still being filled.
    /// </summary>
    private readonly HashSet<object> _done = new HashSet<object>(ReferenceEqualityComparer.Instance);
    private readonly List<Component> _scene;

    /// <summary>The scene's own objects, built before the fill, are the ones a field may point at.</summary>
    public SceneFill(Transform prefabRoot, Dictionary<string, Func<string, GameObject>> prefabs, Dictionary<string, int> sizes)
    {
        _prefabRoot = prefabRoot;
        _prefabs = prefabs;
        _sizes = sizes;
        // Snapshot taken once here, so components that the fill creates later are never returned
        // by Find's scene-wide lookup.
        _scene = Engine.AllObjects.SelectMany(g => g.GetComponents<Component>()).ToList();
    }

    /// <summary>The components a script reads from its own object.</summary>
    public static readonly Dictionary<Type, Type[]> SelfNeeds = new Dictionary<Type, Type[]>
    {
        { typeof(DragPlane), new[] { typeof(Image), typeof(UIPlaneItemAnimation) } },
        { typeof(PlaneBox), new[] { typeof(Image) } },
        { typeof(PlaneItem), new[] { typeof(Image) } },
        { typeof(BuffeShow), new[] { typeof(Image) } },
        { typeof(WeaponItem), new[] { typeof(Image) } },
        { typeof(CurveTweenColor), new[] { typeof(Image) } },
        { typeof(MainWindow), new[] { typeof(Animation) } },
        { typeof(PlayWindow), new[] { typeof(Animator) } },
        { typeof(ScrollPlaneItem), new[] { typeof(Animator) } },
        { typeof(FingerControl), new[] { typeof(TweenPosition), typeof(TweenScale) } },
        { typeof(TrashFinger), new[] { typeof(TweenPosition) } },
        { typeof(GuideStageDriver), new[] { typeof(Button) } },
        { typeof(EnhancedScroller), new[] { typeof(ScrollRect) } },
        { typeof(SkinDlg), new[] { typeof(SkinDlgAnimation) } },
        { typeof(UnLockTip), new[] { typeof(SkinDlgAnimation) } },
        { typeof(Player), new[] { typeof(SkinSys), typeof(WeaponSys), typeof(Rigidbody), typeof(BoxCollider) } },
        { typeof(Enemy), new[] { typeof(Rigidbody), typeof(BoxCollider), typeof(Animator) } },
        { typeof(LuckBox), new[] { typeof(Rigidbody), typeof(BoxCollider) } },
        { typeof(AbstractBullet), new[] { typeof(Rigidbody), typeof(BoxCollider), typeof(PoolObject) } },
        { typeof(Bullet), new[] { typeof(Rigidbody), typeof(BoxCollider), typeof(PoolObject) } },
        { typeof(EnemyBullet), new[] { typeof(Rigidbody), typeof(BoxCollider) } },
        { typeof(RecyclingByTimer), new[] { typeof(PoolObject), typeof(ParticleSystem) } },
        { typeof(AirDropBoxDlg), new[] { typeof(DlgAction) } }, { typeof(AwardTip), new[] { typeof(DlgAction) } },
        { typeof(ExitTip), new[] { typeof(DlgAction) } },
        { typeof(GuideHintTip), new[] { typeof(DlgAction) } }, { typeof(KeyContainerTip), new[] { typeof(DlgAction) } },
        { typeof(SignInDlg), new[] { typeof(DlgAction) } }, { typeof(TaskDlg), new[] { typeof(DlgAction) } },
        { typeof(TimePropDlg), new[] { typeof(DlgAction) } }, { typeof(TurnTableDlg), new[] { typeof(DlgAction) } },
        { typeof(TurnTableInfoTip), new[] { typeof(DlgAction) } }, { typeof(VedioHintTip), new[] { typeof(DlgAction) } },
        { typeof(SettingDlg), new[] { typeof(DlgAction) } },
        { typeof(LuckDrawDlg), new[] { typeof(DlgAction) } },
    };

    /// <summary>Objects that a field names and whose components the scripts read, or the object that carries them.</summary>
    public static readonly Dictionary<string, Type[]> ChildNeeds = new Dictionary<string, Type[]>
    {
        { "DragPlane.mergeGroupTransfrom", new[] { typeof(MergeGroup) } },
        { "DrawItem.awardGo", new[] { typeof(Image) } },
        { "DrawItem.effectGo", new[] { typeof(ParticleSystem) } },
        { "GuideTip.handImage", new[] { typeof(FingerControl) } },
        { "LuckDrawDlg.keyImages", new[] { typeof(Animator) } },
        { "MergePanel.addEarningImage", new[] { typeof(TweenRotation) } },
        { "PlaneItem.brightGo", new[] { typeof(Image) } },
        { "ShowStand.cameraAnimation", new[] { typeof(Camera) } },
        { "UIEffectMgr.goldTrans", new[] { typeof(Image) } },
    };

    /// <summary>Fields the scripts set themselves at run time: left empty, as in the scene file.</summary>
    public static readonly HashSet<string> RunTime = new HashSet<string> { "WeaponPosTypeStruct.curWeaponModel", "Player.bullet", "SkinSys.planeModel" };

    /// <summary>Texts that the scripts read back as numbers before they first write them.</summary>
    public static readonly Dictionary<string, string> InitialText = new Dictionary<string, string>
    {
        { "SkinDlgAnimation.shootSpeedText", "0" }, { "SkinDlgAnimation.firePowerText", "0" }, { "SkinDlgAnimation.moveSpeedText", "0" },
    };

    /// <summary>Objects that hang under another field's object (or a box of that name), so that hiding that one hides them.</summary>
    public static readonly Dictionary<string, string> ChildUnder = new Dictionary<string, string>
    {
        { "MergeItem.dragPlane", "planeImage" },
        { "MergeItem.levelText", "levelGo" },
        { "PlayWindow.leftText", "leftBox" },
        { "MainWindow.airPlaneNumberText", "airPlaneGo" },
        { "TaskDlg.dayGroup", "dayTaskScroll" },
        { "TaskDlg.achievementGroup", "achievemontScroll" },
    };

    /// <summary>Adds what the scripts on this hierarchy read from their own objects, then fills their fields.</summary>
    public void Fill(GameObject root)
    {
        // This first pass covers the whole hierarchy before any field is touched, so that Find,
        // which looks at an object and its parents, already sees these components.
        foreach (Transform t in AllTransforms(root.transform))
        {
            foreach (Component c in t.gameObject.GetComponents<Component>())
                foreach (KeyValuePair<Type, Type[]> need in SelfNeeds)
                    if (need.Key.IsInstanceOfType(c))
                        foreach (Type n in need.Value)
                            if (t.gameObject.GetComponent(n) == null) t.gameObject.AddComponent(n);
        }
        // AllTransforms is evaluated once, so children that FillObject creates are not visited by
        // this loop; Make fills those itself through Fill.
        foreach (Transform t in AllTransforms(root.transform))
            foreach (Component c in t.gameObject.GetComponents<MonoBehaviour>())
                FillObject(c, c.gameObject);
    }

    private static List<Transform> AllTransforms(Transform root)
    {
        // Breadth first: the list grows while it is read by index, so a root with children a and
        // b, where a has child c, gives root, a, b, c.
        List<Transform> list = new List<Transform> { root };
        for (int i = 0; i < list.Count; i++)
            foreach (Transform child in list[i]) list.Add(child);
        return list;
    }

    /// <summary>Fills one script, or one [Serializable] value in it; the objects made for a value's fields are named "field.member".</summary>
    public void FillObject(object target, GameObject owner, string prefix = "")
    {
        if (!_done.Add(target)) return;
        Type type = target.GetType();
        // Walks from the runtime type up through its base types while they belong to the game's
        // assembly, so fields of MonoBehaviour and other engine bases are never touched.
        for (Type t = type; t != null && t.Assembly == typeof(Launch).Assembly; t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // As in the inspector, private fields need [SerializeField]; fields marked
                // [HideInInspector] are skipped as well.
                if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsDefined(typeof(HideInInspector), false)) continue;
                if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                // Keyed by the declaring class, not the runtime type, so a field declared on a
                // base class is looked up under the base's name in every table.
                string key = t.Name + "." + f.Name;
                if (RunTime.Contains(key)) continue;
                object value = f.GetValue(target);
                Type ft = f.FieldType;
                if (ft.IsArray)
                {
                    Type et = ft.GetElementType();
                    Array a = value as Array;
                    // A null or empty array takes its size from _sizes; an empty array with no
                    // size stays as it is, while a null one becomes an empty array.
                    if (a == null || a.Length == 0)
                    {
                        int n = Size(key, et);
                        if (n == 0 && a != null) continue;
                        a = Array.CreateInstance(et, n);
                        f.SetValue(target, a);
                    }
                    for (int i = 0; i < a.Length; i++)
                        if (a.GetValue(i) == null || (a.GetValue(i) is Object o && !o)) a.SetValue(Make(key, f.Name + "_" + i, et, owner, i), i);
                    continue;
                }
                if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                {
                    Type et = ft.GetGenericArguments()[0];
                    IList list = value as IList;
                    if (list == null)
                    {
                        list = (IList)Activator.CreateInstance(ft);
                        f.SetValue(target, list);
                    }
                    // Only an empty list is filled; Make has already filled the serializable items
                    // it created, and _done turns the second FillObject on them into a no-op.
                    if (list.Count == 0)
                        for (int i = 0, n = Size(key, et); i < n; i++) list.Add(Make(key, f.Name + "_" + i, et, owner, i));
                    foreach (object item in list)
                        if (item != null && Serializable(item.GetType())) FillObject(item, owner);
                    continue;
                }
                // Unity objects are tested with their bool conversion, which is also false for
                // destroyed ones; other values count as empty only when null.
                if (value is Object uo ? !uo : value == null)
                {
                    string under;
                    GameObject parent = owner;
                    // The parent is the object in the public field of that name on the declaring
                    // class, as it stands now, or else a child of that name under the owner, found
                    // or made; for "PlayWindow.leftText" that is the leftBox object.
                    if (ChildUnder.TryGetValue(key, out under))
                    {
                        FieldInfo pf = t.GetField(under);
                        object p = pf != null ? pf.GetValue(target) : Child(owner, under);
                        parent = p is Component pc ? pc.gameObject : (GameObject)p;
                    }
                    object made = Make(key, prefix + f.Name, ft, parent, -1);
                    // Make gives null for a config Launch has no field for and for types it cannot
                    // build; the field is then left as it was.
                    if (made != null) f.SetValue(target, made);
                }
                else if (Serializable(ft))
                {
                    // The nested prefix is just this field's name followed by a dot.
                    FillObject(value, owner, f.Name + ".");
                }
            }
        }
    }

    private int Size(string key, Type elementType)
    {
        int n;
        if (_sizes.TryGetValue(key, out n)) return n;
        return 0;
    }

    private static bool Serializable(Type t)
    {
        // Only plain [Serializable] classes of the game; structs, enums, engine types and anything
        // deriving from UnityEngine.Object are excluded.
        return t.IsClass && t.Assembly == typeof(Launch).Assembly && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t);
    }

    private object Make(string key, string name, Type type, GameObject owner, int index)
    {
        Func<string, GameObject> prefab;
        // A factory takes precedence over every other rule, but only for GameObject and component
        // fields.
        if (_prefabs.TryGetValue(key, out prefab) && (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
        {
            GameObject go = prefab(index < 0 ? name : name);
            if (go.transform.parent == null) go.transform.SetParent(_prefabRoot, false);
            // The copy's scripts are filled like any other hierarchy; the field then gets the copy
            // itself or the component of its type on the copy's root.
            Fill(go);
            return type == typeof(GameObject) ? (object)go : go.GetComponent(type);
        }
        if (typeof(ScriptableObject).IsAssignableFrom(type))
        {
            // A config comes from the Launch in the scene: its first public field whose type is
            // exactly the requested one.
            Launch launch = Engine.AllObjects.Select(g => g.GetComponent<Launch>()).First(l => l != null);
            FieldInfo config = typeof(Launch).GetFields().FirstOrDefault(x => x.FieldType == type);
            return config != null ? config.GetValue(launch) : null;
        }
        // Assets are new objects named after the field, so ScreenText prints the field's name in
        // brackets for a sprite made here.
        if (type == typeof(Sprite)) return new Sprite { name = name };
        if (type == typeof(AudioClip)) return new AudioClip { name = name };
        if (type == typeof(Material)) return new Material { name = name };
        // Two keys with slope 1 from (0,0) to (1,1) make a straight line, so the curve returns its
        // input for times from 0 to 1.
        if (type == typeof(AnimationCurve)) return new AnimationCurve(new Keyframe(0, 0, 1, 1), new Keyframe(1, 1, 1, 1));
        Type[] needs;
        if (!ChildNeeds.TryGetValue(key, out needs)) needs = new Type[0];
        if (type == typeof(GameObject) || type == typeof(Transform) || type == typeof(RectTransform) || typeof(Component).IsAssignableFrom(type))
        {
            // Array and list elements (index >= 0) are never looked up. Otherwise the first
            // ChildNeeds entry, if it is a game script, is searched for (the FingerControl for
            // "GuideTip.handImage"); failing that, a component field other than Transform or
            // RectTransform is searched for by its own type. GameObject and Transform fields get
            // no lookup.
            Component found = index >= 0 ? null : needs.Length > 0 && needs[0].Assembly == typeof(Launch).Assembly ? Find(owner, needs[0])
                : typeof(Component).IsAssignableFrom(type) && type != typeof(Transform) && type != typeof(RectTransform) ? Find(owner, type) : null;
            // With nothing found, the value lives on a child of the owner named after the field,
            // reused if it already exists.
            GameObject go = found != null ? found.gameObject : Child(owner, name);
            foreach (Type n in needs)
                if (go.GetComponent(n) == null) go.AddComponent(n);
            if (type == typeof(GameObject)) return go;
            Component c = go.GetComponent(type) ?? go.AddComponent(type);
            string initial;
            if (c is Text text && InitialText.TryGetValue(key, out initial)) text.text = initial;
            // Fills the scripts on the object that was found or made; any already filled return at
            // once through _done.
            Fill(go);
            return c;
        }
        if (Serializable(type) && type.GetConstructor(Type.EmptyTypes) != null)
        {
            object o = Activator.CreateInstance(type);
            // For a WeaponPosTypeStruct field named pos, the mount node becomes a child
            // "pos.leftPos" under the owner.
            FillObject(o, owner, name + ".");
            return o;
        }
        return null;
    }

    private static GameObject Child(GameObject owner, string name)
    {
        // Looks among the owner's children by name, so a second fill reuses the object instead of
        // adding another.
        Transform existing = owner.transform.Find(name);
        if (existing != null) return existing.gameObject;
        GameObject go = new GameObject(name);
        go.transform.SetParent(owner.transform, false);
        return go;
    }

    /// <summary>
    /// The game's scripts: the object itself, then its parents, then the one object of that type that the scene was built with.
    /// Engine components: only the object itself (a camera, an animation), never a text or an image.
    /// </summary>
    private Component Find(GameObject owner, Type type)
    {
        // DlgAction is always taken from the owner itself and added there when missing.
        if (type == typeof(DlgAction)) return owner.GetComponent(type) ?? owner.AddComponent(type);
        if (type.Assembly != typeof(Launch).Assembly)
            return typeof(Graphic).IsAssignableFrom(type) || typeof(Selectable).IsAssignableFrom(type) ? null : owner.GetComponent(type);
        for (Transform t = owner.transform; t != null; t = t.parent)
        {
            Component c = t.gameObject.GetComponent(type);
            if (c != null) return c;
        }
        // Zero or several matches in the constructor's snapshot give null, and the caller then
        // makes a child.
        List<Component> all = _scene.Where(type.IsInstanceOfType).ToList();
        return all.Count == 1 ? all[0] : null;
    }
}
