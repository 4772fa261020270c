// Stand-in for the PlayMaker plug-in: an FSM component that records the events sent to it and holds
// its variables and the globals. The FSM graphs are scene assets that are not here: whoever plays
// them (a test) sets ActiveStateName and calls what the states would call.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public abstract class NamedVariable { public string Name; }
    public class FsmInt : NamedVariable { public int Value; public static implicit operator FsmInt(int v) { return new FsmInt { Value = v }; } }
    public class FsmFloat : NamedVariable { public float Value; public static implicit operator FsmFloat(float v) { return new FsmFloat { Value = v }; } }
    public class FsmBool : NamedVariable { public bool Value; public static implicit operator FsmBool(bool v) { return new FsmBool { Value = v }; } }
    public class FsmString : NamedVariable { public string Value; public static implicit operator FsmString(string v) { return new FsmString { Value = v }; } }
    public class FsmObject : NamedVariable { public UnityEngine.Object Value; }
    public class FsmGameObject : NamedVariable { public GameObject Value; }

    public enum OwnerDefaultOption { UseOwner, SpecifyGameObject }
    public class FsmOwnerDefault
    {
        public OwnerDefaultOption OwnerOption;
        public FsmGameObject GameObject = new FsmGameObject();
    }

    public class FsmVariables
    {
        readonly Dictionary<string, NamedVariable> vars = new Dictionary<string, NamedVariable>();
        /// <summary>The globals shared by every FSM.</summary>
        public static FsmVariables GlobalVariables { get; private set; } = new FsmVariables();
        public static void ResetGlobals() { GlobalVariables = new FsmVariables(); }

        T Get<T>(string name) where T : NamedVariable, new()
        {
            // An unknown name creates a new variable instead of giving null as PlayMaker does;
            // reusing a name under another type throws InvalidCastException.
            if (!vars.TryGetValue(name, out NamedVariable v)) vars[name] = v = new T { Name = name };
            return (T)v;
        }
        public FsmInt FindFsmInt(string name) { return Get<FsmInt>(name); }
        public FsmFloat FindFsmFloat(string name) { return Get<FsmFloat>(name); }
        public FsmBool FindFsmBool(string name) { return Get<FsmBool>(name); }
        public FsmString FindFsmString(string name) { return Get<FsmString>(name); }
        public FsmObject FindFsmObject(string name) { return Get<FsmObject>(name); }
        public FsmGameObject FindFsmGameObject(string name) { return Get<FsmGameObject>(name); }
    }

    public class Fsm
    {
        internal GameObject owner;
        public string ActiveStateName = "";
        /// <summary>Every event sent to this FSM, in order.</summary>
        public readonly List<string> SentEvents = new List<string>();
        public event Action<string> EventSent;
        public GameObject GameObject { get { return owner; } }
        /// <summary>
        /// Sending an event only records it and raises EventSent; no state changes, unlike
        /// PlayMaker, where the event fires a transition of the active state.
        /// </summary>
        public void Event(string eventName) { SentEvents.Add(eventName); EventSent?.Invoke(eventName); }
        public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault)
        {
            if (ownerDefault == null || ownerDefault.OwnerOption == OwnerDefaultOption.UseOwner) return owner;
            return ownerDefault.GameObject.Value;
        }
    }

    public enum ActionCategory { Animation, Audio, GameObject, Logic }
    /// <summary>
    /// These attributes drop their arguments, so the category and tooltip text are not kept.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)] public sealed class ActionCategoryAttribute : Attribute { public ActionCategoryAttribute(ActionCategory category) { } public ActionCategoryAttribute(string category) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RequiredFieldAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class CheckForComponentAttribute : Attribute { public CheckForComponentAttribute(Type type) { } }
    [AttributeUsage(AttributeTargets.All)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string text) { } }
}

namespace HutongGames.PlayMaker.Actions
{
    public abstract class FsmStateAction
    {
        public Fsm Fsm;
        public bool Finished { get; private set; }
        public virtual void Reset() { }
        public virtual void OnEnter() { }
        public virtual void OnUpdate() { }
        public void Finish() { Finished = true; }
    }

    /// <summary>Finds and caches the Animation component of the target object.</summary>
    public abstract class BaseAnimationAction : FsmStateAction
    {
        GameObject cachedGameObject;
        protected Animation animation;
        protected bool UpdateCache(GameObject go)
        {
            if (go == null) return false;
            if (go != cachedGameObject) { cachedGameObject = go; animation = go.GetComponent<Animation>(); }
            return animation != null;
        }
    }
}

public class PlayMakerFSM : UnityEngine.MonoBehaviour
{
    HutongGames.PlayMaker.Fsm fsm;
    public HutongGames.PlayMaker.Fsm Fsm { get { if (fsm == null) fsm = new HutongGames.PlayMaker.Fsm { owner = gameObject }; return fsm; } }
    public HutongGames.PlayMaker.FsmVariables FsmVariables { get; } = new HutongGames.PlayMaker.FsmVariables();
    public string FsmName = "FSM";
    public string ActiveStateName { get { return Fsm.ActiveStateName; } }
    public void SendEvent(string eventName) { Fsm.Event(eventName); }
}
