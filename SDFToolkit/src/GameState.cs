/*
 * Holds one global game state in static fields: a current State, a previous State and the frame of
 * the last change. Each State is a named set of Capabilities flags. Set swaps states and raises
 * onGameStateChanged, and the static helpers forward to the current State. The predefined states
 * are shared instances, so TurnOn, TurnOff and Toggle change the preset itself, and the change is
 * still there when that state is set again later.
 */
using System;
using UnityEngine;

public class GameState : MonoBehaviour
{
    /// <summary>
    /// Frame count of the last Set or Awake, compared by ChangedThisFrame.
    /// </summary>
    private static int lastChangedFrame = 0;
    [field:SerializeField] public static State current {get; private set;}
    [field:SerializeField] public static State previous {get; private set;}

    /// <summary>
    /// Each member is its own bit, so any combination fits in one int; Has treats a combined mask
    /// as "any of these".
    /// </summary>
    [Flags]
    public enum Capabilities {
        None = 0,
        AllowsPlayerInput = 1 << 0,
        AllowsCamera = 1 << 1,
        AllowsSound = 1 << 2,
        VisibleCursor = 1 << 3, 
        AllowsOpenInventory = 1 << 4,
        AllowsMouseClickUI = 1 << 5,
        VisibleCrosshair = 1 << 6,
        AllowsOpenMenu = 1 << 7,
        FreezePlayer = 1 << 8
    }

    public static readonly State GamePlay = new State("GamePlay", Capabilities.AllowsPlayerInput | Capabilities.AllowsCamera | Capabilities.AllowsSound | 
        Capabilities.AllowsOpenInventory | Capabilities.AllowsMouseClickUI | Capabilities.VisibleCrosshair | Capabilities.AllowsOpenMenu);

    public static readonly State Option = new State("Option", Capabilities.AllowsSound | Capabilities.VisibleCursor | Capabilities.AllowsMouseClickUI);
    public static readonly State MainMenu = new State("MainMenu", Capabilities.AllowsSound | Capabilities.VisibleCursor | Capabilities.AllowsMouseClickUI);
    /// <summary>
    /// Only FreezePlayer is set, so every check for input, UI clicks or sound fails while loading.
    /// </summary>
    public static readonly State LoadingScene = new State("SceneLoading", Capabilities.FreezePlayer);
    public static readonly State ExecuteRoom = new State("Execute Room", Capabilities.AllowsCamera | Capabilities.AllowsSound | Capabilities.VisibleCursor | Capabilities.AllowsMouseClickUI | Capabilities.AllowsOpenMenu);
    public static readonly State Logo = new State("Logo", Capabilities.None);
    public static readonly State GameOver = new State("Game Over", Capabilities.AllowsCamera | Capabilities.AllowsSound);
    public static readonly State Dialog = new State("Dialog", Capabilities.AllowsCamera | Capabilities.AllowsSound | Capabilities.VisibleCursor);
    public static readonly State Transporting = new State("Transporting", Capabilities.AllowsSound | Capabilities.VisibleCrosshair);

    void Awake() {
        lastChangedFrame = Time.frameCount;
        // Awake puts the game in GamePlay without raising onGameStateChanged.
        current = GamePlay;
    }

    public static bool ChangedThisFrame() {
        return lastChangedFrame == Time.frameCount;
    }

    public static void Set(State state) {
        // Requires Awake to have run, since current starts null. Setting the same state again is a
        // no-op: previous, the frame and the event stay untouched.
        if (current.Is(state)) { return; }

        previous = current;
        current = state;
        lastChangedFrame = Time.frameCount;
        
        Events.onGameStateChanged?.Invoke();
    }

    public static void Toggle(GameState.Capabilities capabilities) { current.Toggle(capabilities); }
    public static bool Has(GameState.Capabilities capabilities) { return current.Has(capabilities); }
    public static bool Is(State state) { return current.Is(state); }
    public static bool Was(State state) { return previous.Is(state); }
    public static void TurnOn(GameState.Capabilities capabilities) { current.TurnOn(capabilities); }
    public static void TurnOff(GameState.Capabilities capabilities) { current.TurnOff(capabilities); }

    [Serializable]
    public class State {
        private string name;
        /// <summary>
        /// Shared by all State instances, so ids count up from 1 in construction order and each
        /// State gets a distinct one.
        /// </summary>
        private static int nextId = 0;
        private readonly int id;
        private Capabilities capabilities;

        public State() {
            id = ++nextId;
        }
        
        public State(string name, Capabilities capabilities) {
            this.name = name;
            id = ++nextId;
            this.capabilities = capabilities;
        }

        /// <summary>
        /// Identity is by id only, so two States with the same name and flags are still different
        /// states.
        /// </summary>
        public bool Is(State state) {
            return id == state.id;
        }

        public bool Has(Capabilities capabilities) {
            // True if any bit of the mask is set. For example, Has(VisibleCursor | AllowsSound) on
            // Transporting (AllowsSound | VisibleCrosshair) is true, and a mask of None always
            // gives false.
            return (this.capabilities & capabilities) > 0;
        }

        public void Toggle(Capabilities capabilities) {
            // XOR flips each bit in the mask: bits that were on go off and bits that were off go
            // on.
            this.capabilities ^= capabilities;
        }

        public void TurnOn(Capabilities capabilities) {
            this.capabilities |= capabilities;
        }

        public void TurnOff(Capabilities capabilities) {
            this.capabilities &= ~capabilities;
        }

        public override string ToString()
        {
            return name.ToString();
        }
    }
}
