// The camp scene that the start and the tests play, built the way Unity loads one: fields set on inactive
// objects, serialized fields set as the engine does, and the root left for the caller to activate.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class CampScene {
    /// <summary>
    /// Root starts active, and the constructor switches it off first thing. Every object built
    /// below is parented under it, so no behaviour receives Awake or OnEnable until the caller
    /// activates Root.
    /// </summary>
    public GameObject Root = new GameObject("Scene");
    public Logic Logic;
    public SaveManager SaveManager;
    public SoundManager Sound;
    public WaterSupplies Water;
    public ParallaxScrollingCam Camera;
    public AutoRefreshingHud_CampEntity Hud;
    public CampEntity Well;
    public List<CharacterEntity> Characters = new List<CharacterEntity>();

    public CampScene () {
        // Deactivating Root before any child exists keeps each added behaviour inactive in the
        // hierarchy, so AddComponent sends it no Awake. Singleton registration, transform caching
        // and the living-character list all wait for the caller's SetActive(true), and by then
        // every field below has been filled.
        Root.SetActive(false);

        CampRoom room = Add<CampRoom>("CampRoom", Root);
        // There are three default slots, one for each character the loop below places. That loop
        // indexes this list by the running character count, so a fourth character would index past
        // the end and throw.
        room.DefaultSlots = new List<CampEntitySlot> { Slot("DefaultSlot0", room.gameObject), Slot("DefaultSlot1", room.gameObject), Slot("DefaultSlot2", room.gameObject) };
        Logic = Add<Logic>("Logic", Root);
        Logic.CampRoom = room;
        SaveManager = Add<SaveManager>("SaveManager", Root);
        Add<EffectsLog>("EffectsLog", Root).LogLbl = Add<UILabel>("LogLabel", Root);

        Sound = Add<SoundManager>("SoundManager", Root);
        AudioSource music = Add<AudioSource>("Music", Sound.gameObject), rotation = Add<AudioSource>("MusicRotation", Sound.gameObject), title = Add<AudioSource>("TitleMusic", Sound.gameObject);
        music.clip = Clip("Camp");
        rotation.gameObject.AddComponent<BgMusicRotation>().Clips = new[] { Clip("Night 1"), Clip("Night 2") };
        title.gameObject.AddComponent<BgMusicPicker>().Clips = new[] { Clip("Title"), Clip("Credits") };
        Sound.MusicAudioSource = music;
        Sound.MusicAudioSources = new[] { music, rotation, title };
        // Sfx parents each sound object under the SoundManager, so these calls must come after
        // Sound is assigned.
        SetSerializedField(Sound, "_entityHoverSfx", Sfx("HoverSfx"));
        SetSerializedField(Sound, "_craftedEntityAppearSfx", Sfx("AppearSfx"));

        Water = Add<WaterSupplies>("WaterSupplies", Root);
        Water.WaterSuppliesLbl = Add<UILabel>("WaterLabel", Root);

        Camera = Add<ParallaxScrollingCam>("Main Camera", Root);
        Camera.gameObject.tag = "MainCamera";
        Camera.gameObject.AddComponent<Camera>();
        Camera.gameObject.AddComponent<EntityHighligther>();

        // The HUD's object is nested as CampEntitiesInfo/CampEntities/Well and has the same name,
        // Well, as the camp entity made below. Neither the HUD nor its FollowEntity gets a Target
        // here.
        Hud = Add<AutoRefreshingHud_CampEntity>("Well", Add<Transform>("CampEntities", Add<Transform>("CampEntitiesInfo", Root).gameObject).gameObject);
        Hud.InfoLbl = Hud.gameObject.AddComponent<UILabel>();
        Hud.HUDSlots = new[] { Add<Transform>("HudSlot", Hud.gameObject).gameObject };
        Hud.gameObject.AddComponent<FollowEntity>();

        Well = Add<CampEntity>("Well", Root);
        Well.transform.position = new Vector3(8, 0, 0);
        Well.OptionalRefSpriteRenderer = Add<SpriteRenderer>("WellSprite", Well.gameObject);
        // The sprite is 200 by 300 with its pivot at (100, 0). As a fraction of its size the pivot
        // is (0.5, 0), the bottom centre. At 100 pixels per unit the sprite's bounds are 2 by 3
        // units.
        Well.OptionalRefSpriteRenderer.sprite = new Sprite { size = new Vector2(200, 300), pivot = new Vector2(100, 0) };
        Well.Slots = new List<CampEntitySlot> { Slot("Slot0", Well.gameObject), Slot("Slot1", Well.gameObject) };
        CampEntityAction_CollectWater action = Well.gameObject.AddComponent<CampEntityAction_CollectWater>();
        action.Name = "Draw water";
        // With three uses, the third execution brings NbUses to 0 and flags the well to remove
        // this action.
        action.NbUses = 3;

        foreach ( string name in new[] { "Ann", "Bob", "Cid" } ) {
            CharacterEntity character = Add<CharacterEntity>(name, Root);
            // Characters.Count is read before the Add, so Ann, Bob and Cid take default slots 0, 1
            // and 2. These slots have no OwnerEntity, so only each character's Slot back-reference
            // is set.
            room.DefaultSlots[Characters.Count].AssignedCharacter = character;
            Characters.Add(character);
        }
        // Opinions are one-way. For Ann and Bob together the relationship score is 3 + (-1) = 2,
        // and adding Cid makes it 2 + 5 = 7.
        Characters[0].Opinions[Characters[1]] = 3;
        Characters[1].Opinions[Characters[0]] = -1;
        Characters[1].Opinions[Characters[2]] = 5;
    }

    public static T Add<T> (string name, GameObject parent) where T : Component, new() {
        GameObject go = new GameObject(name);
        // The parent is set before AddComponent, so the new object already sits under the inactive
        // Root when the component is added, and that is what holds back its Awake.
        go.transform.parent = parent.transform;
        return go.AddComponent<T>();
    }

    /// <summary>
    /// This writes an instance field by name, public or not. A name that matches no field on the
    /// target's type makes GetField return null, and SetValue then throws.
    /// </summary>
    public static void SetSerializedField (object target, string field, object value) {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    private static AudioClip Clip (string name) {
        return new AudioClip { name = name, length = 60 };
    }

    private UIPlaySound Sfx (string name) {
        UIPlaySound sfx = Add<UIPlaySound>(name, Sound.gameObject);
        sfx.audioClip = new AudioClip { name = name, length = 1 };
        return sfx;
    }

    /// <summary>
    /// Each slot gets an Arrow child for DisplayArrow to toggle. OwnerEntity is left unset.
    /// </summary>
    private static CampEntitySlot Slot (string name, GameObject parent) {
        CampEntitySlot slot = Add<CampEntitySlot>(name, parent);
        slot.Arrow = Add<Transform>("Arrow", slot.gameObject).gameObject;
        return slot;
    }
}
