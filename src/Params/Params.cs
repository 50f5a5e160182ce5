/*
 * Wraps values of nine types in a common Params base so differently typed values can travel
 * through one parameter type. Factory.Create overloads choose the wrapper from the argument's
 * compile-time type. Each wrapper overrides only its matching getter, so the caller must know
 * which type was stored.
 */
using UnityEngine;
namespace Params
{
    public abstract class Params
    {

        /// <summary>
        /// Protected, so instances come only from the typed subclasses below.
        /// </summary>
        protected Params(){

        }

        /// <summary>
        /// Each getter throws unless a subclass overrides it; calling GetString on a Param_int
        /// throws InvalidOperationException.
        /// </summary>
        public virtual int GetInt() { throw new System.InvalidOperationException(); }
        public virtual bool GetBool() { throw new System.InvalidOperationException(); }
        public virtual string GetString() { throw new System.InvalidOperationException(); }
        public virtual Vector3 GetVector3() { throw new System.InvalidOperationException(); }
        public virtual object Getobject() { throw new System.InvalidOperationException(); }
        public virtual System.Action GetDel() { throw new System.InvalidOperationException(); }
        public virtual Sprite GetSprite() { throw new System.InvalidOperationException(); }
        public virtual GameObject GetGameObject() { throw new System.InvalidOperationException(); }
        public virtual Transform GetTransform() { throw new System.InvalidOperationException(); }
    }

    /// <summary>
    /// Overloads resolve on static type: Create(5) yields Param_int, but an int held in an object
    /// variable reaches Create(object) and is boxed into Param_object, whose GetInt throws. A bare
    /// null literal matches several overloads and does not compile without a cast.
    /// </summary>
    public static class Factory
    {
        public static Param_int Create(int t)
        {
            return new Param_int(t);
        }
        public static Param_bool Create(bool t)
        {
            return new Param_bool(t);
        }
        public static Param_string Create(string t)
        {
            return new Param_string(t);
        }
        public static Param_Vector3 Create(Vector3 t)
        {
            return new Param_Vector3(t);
        }
        /// <summary>
        /// Catches any argument with no more specific overload, such as a float.
        /// </summary>
        public static Param_object Create(object t)
        {
            return new Param_object(t);
        }
        public static Param_del Create(System.Action t)
        {
            return new Param_del(t);
        }
        public static Param_Sprite Create(Sprite t)
        {
            return new Param_Sprite(t);
        }
        public static Param_GameObject Create(GameObject t)
        {
            return new Param_GameObject(t);
        }
        public static Param_Transfrom Create(Transform t)
        {
            return new Param_Transfrom(t);
        }
    }

    public class AbsParams<T> : Params
    {
        /// <summary>
        /// Public and writable after construction; getters return whatever value it holds at the
        /// time of the call.
        /// </summary>
        public T mVal = default(T);
        public AbsParams(T i) { mVal = i; }
    }

    public class Param_int : AbsParams<int>
    {
        public Param_int(int t) : base(t) { }
        public override int GetInt() { return mVal; }
    }
    public class Param_bool : AbsParams<bool>
    {
        public Param_bool(bool t) : base(t) { }
        public override bool GetBool() { return mVal; }
    }
    public class Param_string : AbsParams<string>
    {
        public Param_string(string t) : base(t) { }
        public override string GetString() { return mVal; }
    }
    public class Param_Vector3 : AbsParams<Vector3>
    {
        public Param_Vector3(Vector3 t) : base(t) { }
        public override Vector3 GetVector3() { return mVal; }
    }
    public class Param_object : AbsParams<object>
    {
        public Param_object(object t) : base(t) { }
        public override object Getobject() { return mVal; }
    }
    public class Param_del : AbsParams<System.Action>
    {
        public Param_del(System.Action t) : base(t) { }
        public override System.Action GetDel() { return mVal; }
    }
    public class Param_Sprite : AbsParams<Sprite>
    {
        public Param_Sprite(Sprite t) : base(t) { }
        public override Sprite GetSprite() { return mVal; }
    }
    public class Param_GameObject : AbsParams<GameObject>
    {
        public Param_GameObject(GameObject t) : base(t) { }
        public override GameObject GetGameObject() { return mVal; }
    }
    public class Param_Transfrom : AbsParams<Transform>
    {
        public Param_Transfrom(Transform t) : base(t) { }
        public override Transform GetTransform() { return mVal; }
    }
}
