/*
 * Checks the Well camp entity against a fresh camp scene in each test. It covers how the entity
 * wires itself at start and what it logs when its action or hud is absent. It also covers the
 * action coroutine with its camera scroll and highlight focus, the figures derived from its slots,
 * how characters move between its slots and the camp room, its hud info, and its one-time fade in.
 * Each test arranges the scene before or after Start, steps frames with Play, then reads component
 * state.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class CampTests : SceneTest {
    [Fact]
    public void AwakeWiresTheSlotsTheActionAndTheHudByName () {
        // Start activates the root and plays one frame, so the entity has already run Awake and
        // Start when the references are compared.
        Start();
        Assert.Same(_scene.Well, _scene.Well.Slots[1].OwnerEntity);
        Assert.Same(_scene.Well.GetComponent<CampEntityAction>(), _scene.Well._Action);
        Assert.Same(_scene.Well, _scene.Hud.Target);
        Assert.Same(_scene.Well, _scene.Hud.GetComponent<FollowEntity>().Target);
    }

    [Fact]
    public void WithoutActionOrHudTheEntityLogsAndDoesNothing () {
        // Removing the action component and renaming the hud before Start leaves the entity
        // nothing to bind, which yields the logged lines asserted below.
        UnityEngine.Object.Destroy(_scene.Well.GetComponent<CampEntityAction>());
        _scene.Hud.gameObject.name = "Other";
        // Debug logging is switched on through the private serialized field so the entity writes
        // its messages.
        CampScene.SetSerializedField(_scene.Well, "_extendedDebug", new Entity.ExtendedDebug { Logs = true });
        // Output and error go to one buffer and are restored right after the coroutine starts, so
        // all three messages land in the same string the asserts search.
        TextWriter output = Console.Out, error = Console.Error, log = new StringWriter();
        Console.SetOut(log);
        Console.SetError(log);
        Start();
        _scene.Well.StartCoroutine(_scene.Well.GoToAndExecuteAction(1));
        Console.SetOut(output);
        Console.SetError(error);

        Assert.Contains("Error: CampEntityAction not found", log.ToString());
        Assert.Contains("Warning: CampEntity Well couldn't find its hud_info", log.ToString());
        Assert.Contains("Error: No action for this CampEntity", log.ToString());
        // After 1.1 seconds of frames the camera still sits at x 0, because no action runs.
        Play(1.1f);
        Assert.Equal(0, _scene.Camera.transform.position.x);
        // Without an action, the estimate falls back to the error vector and the power to
        // int.MaxValue.
        Assert.Equal(TPHelpers.__VECTOR2_ERROR, _scene.Well.GetActionEstimatedResults());
        Assert.Equal(int.MaxValue, _scene.Well.GetActionPower());
    }

    [Fact]
    public void TheCampActionScrollsRunsWithTheCharactersAndClearsTheFocus () {
        // A single use means the run ends with NeedToRemoveCampAction set.
        _scene.Well.GetComponent<CampEntityAction>().NbUses = 1;
        Start();
        _scene.Well.Slots[0].AssignedCharacter = _scene.Characters[0];
        _scene.Well.Slots[1].AssignedCharacter = _scene.Characters[1];
        _scene.Well.StartCoroutine(_scene.Well.GoToAndExecuteAction(2));
        Play(1);
        // One second in, the scroll is still moving, so camera x is only bounded between 1 and 7.
        Assert.InRange(_scene.Camera.transform.position.x, 1, 7);
        Play(0.9f);
        Assert.Same(_scene.Well, EntityHighligther.Get().FocusedEntity);
        // At 1.9 seconds water still holds its seeded 50; only after 0.2 more seconds does the
        // camera reach 8 and water rise to between 52 and 56.
        Assert.Equal(50, _scene.Water.Value);
        Play(0.2f);
        Assert.Equal(8, _scene.Camera.transform.position.x);
        Assert.InRange(_scene.Water.Value, 52, 56);
        Assert.True(_scene.Well.NeedToRemoveCampAction);
        // One more second lets the focus clear and the blur return to 0.
        Play(1);
        Assert.Null(EntityHighligther.Get().FocusedEntity);
        Assert.Equal(0, EntityHighligther.Get().BlurAmount);
    }

    [Fact]
    public void ActionFiguresComeFromTheActionAndTheAssignedCharacters () {
        // A null slot at the front shifts the real slots to indices 1 and 2, so the figures must
        // skip null entries.
        _scene.Well.Slots.Insert(0, null);
        Start();
        Assert.False(_scene.Well._HasAssignedCharacters);
        Assert.False(_scene.Well._NeedsToExecuteAction);
        _scene.Well.Slots[2].AssignedCharacter = _scene.Characters[1];
        _scene.Well.Slots[1].AssignedCharacter = _scene.Characters[0];
        // Slot 2 is filled before slot 1, yet the list reads characters 0 then 1, so it follows
        // slot order rather than assignment order.
        Assert.Equal(_scene.Characters.GetRange(0, 2), _scene.Well._AssignedCharacters);
        Assert.True(_scene.Well._HasAssignedCharacters);
        Assert.True(_scene.Well._NeedsToExecuteAction);
        Assert.Equal(new Vector2(2, 6), _scene.Well.GetActionEstimatedResults());
        // Passing index 0 and every scene character raises the estimate from 2 to 6 to 3 to 9.
        Assert.Equal(new Vector2(3, 9), _scene.Well.GetActionEstimatedResults(0, _scene.Characters));
        Assert.Equal(2, _scene.Well.GetActionPower());
        Assert.Equal("Draw water", _scene.Well._ActionName);
        Assert.Equal(3, _scene.Well._ActionNbUses);
        Assert.Equal(2, _scene.Well._AverageOpinion);
        Assert.Equal(0, CharacterEntity.GetTotalRelationshipScore(_scene.Characters.GetRange(1, 1)));
    }

    [Fact]
    public void SlotsRouteCharactersToTheEntityAndBackToTheCampRoom () {
        Start();
        CampRoom room = _scene.Logic.CampRoom;
        // DisplayHudInfo keeps the hud hidden while no character is assigned, and the first
        // assignment shows it.
        _scene.Well.DisplayHudInfo();
        Assert.False(_scene.Hud.gameObject.activeSelf);
        _scene.Well.Slots[0].AssignedCharacter = _scene.Characters[0];
        Assert.True(_scene.Hud.gameObject.activeSelf);
        Assert.Null(room.DefaultSlots[0].AssignedCharacter);

        _scene.Well.EnableSlotsArrows(false);
        Assert.False(_scene.Well.Slots[1].Arrow.activeSelf);
        _scene.Well.RemoveCampAction();
        // The comparison uses == because UnityEngine.Object overloads it, so a destroyed component
        // equals null there even when Assert.Null would not treat it as null.
        Assert.True(_scene.Well._Action == null);
        Assert.False(_scene.Well.NeedToRemoveCampAction);
        Assert.False(_scene.Well.Slots[0].gameObject.activeSelf);
        Assert.Null(_scene.Well.Slots[0].AssignedCharacter);
        // RemoveCampAction hands the slot's character back to the camp room default slot.
        Assert.Same(_scene.Characters[0], room.DefaultSlots[0].AssignedCharacter);
    }

    [Fact]
    public void TheHudInfoHidesOnHoverFollowsTheEntityAndRefreshes () {
        Start();
        _scene.Well.Slots[0].AssignedCharacter = _scene.Characters[0];
        // Hovering hides the hud, and unhovering then playing a frame brings it back at the
        // entity-following position, checked to two decimals.
        _scene.Well.OnHover(true);
        Assert.False(_scene.Hud.gameObject.activeSelf);
        _scene.Well.OnHover(false);
        Engine.PlayFrame();
        Assert.Equal(864, _scene.Hud.transform.localPosition.x, 2);
        Assert.Equal(334, _scene.Hud.transform.localPosition.y, 2);
        Assert.Equal("Draw water: 1 to 3, 3 uses left, opinion 0", _scene.Hud.InfoLbl.text);

        _scene.Well.Slots[1].AssignedCharacter = _scene.Characters[1];
        // After the forced refresh, the label includes the second character: the range goes from 1
        // to 3 to 2 to 6, and the opinion from 0 to 2.
        _scene.Well.ForceHUDSlotsDraggedCharInfoRefresh();
        Assert.Equal("Draw water: 2 to 6, 3 uses left, opinion 2", _scene.Hud.InfoLbl.text);
        _scene.Well.ForceHUDSlotsActivation(false);
        Assert.False(_scene.Hud.HUDSlots[0].activeSelf);
    }

    [Fact]
    public void ACraftedEntityFadesInOnceFromTransparent () {
        _scene.Well.FadeInOnEnable = true;
        SpriteRenderer sprite = _scene.Well.OptionalRefSpriteRenderer, shadow = CampScene.Add<SpriteRenderer>("Shadow", _scene.Well.gameObject);
        sprite.color = new Color(1, 1, 1, 0.8f);
        // The DontFade tag keeps the shadow out of the fade, so its alpha stays 1 throughout.
        shadow.gameObject.tag = "DontFade";
        _scene.Root.SetActive(true);
        // Passing false drops the sprite alpha to 0 before any frame plays.
        _scene.Well.OnEntityFlagValueChanged(false);
        Assert.Equal(0, sprite.color.a);
        Assert.Equal(1, shadow.color.a);

        Engine.PlayFrame();
        // Passing true leaves the entity waiting to appear rather than showing at once.
        _scene.Well.OnEntityFlagValueChanged(true);
        Assert.True(_scene.Well.WaitingToAppear);
        _scene.Well.StartCoroutine(_scene.Well.Appear(true));
        Assert.True(Sfx("AppearSfx").isPlaying);
        Play(0.5f);
        Assert.InRange(sprite.color.a, 0.3f, 0.79f);
        // After about a second the sprite is back to its own 0.8 alpha, not 1, and FadeInOnEnable
        // is cleared so the fade happens only once.
        Play(0.6f);
        Assert.Equal(0.8f, sprite.color.a);
        Assert.Equal(1, shadow.color.a);
        Assert.False(_scene.Well.FadeInOnEnable);
    }
}
