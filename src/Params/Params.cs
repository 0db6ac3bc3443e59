/*
 * Wraps a single value of one of seven types behind a common Params base, so the value can be
 * passed around untyped and read back with a typed getter. Every getter on the base throws
 * NotImplementedException, and each Param_ subclass overrides only the one matching its stored
 * type, so reading through the wrong getter throws. Factory picks the subclass by overload
 * resolution on the argument's static type: Create(5).GetInt() returns 5, while
 * Create(5).GetBool() throws.
 */
using System;

namespace Params
{
    public abstract class Params
    {
        protected Params() { }

        public virtual int GetInt()
        {
            throw new System.NotImplementedException();
        }

        public virtual System.Boolean GetBool()
        {
            throw new System.NotImplementedException();
        }

        public virtual String GetString()
        {
            throw new System.NotImplementedException();
        }

        public virtual UnityEngine.Vector3 GetVector3()
        {
            throw new System.NotImplementedException();
        }

        public virtual object Getobject()
        {
            throw new System.NotImplementedException();
        }

        public virtual System.Action GetDel()
        {
            throw new System.NotImplementedException();
        }

        public virtual UnityEngine.Sprite GetSprite()
        {
            throw new System.NotImplementedException();
        }
    }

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

        public static Param_string Create(String t)
        {
            return new Param_string(t);
        }

        public static Param_Vector3 Create(UnityEngine.Vector3 t)
        {
            return new Param_Vector3(t);
        }

        /// <summary>
        /// Overload resolution prefers the more specific overloads, so a string goes to
        /// Param_string; only values whose static type is object, or that fit no other overload,
        /// end up here.
        /// </summary>
        public static Param_object Create(object t)
        {
            return new Param_object(t);
        }

        public static Param_del Create(Action t)
        {
            return new Param_del(t);
        }

        public static Param_Sprite Create(UnityEngine.Sprite t)
        {
            return new Param_Sprite(t);
        }
    }

    public class AbsParams<T> : Params
    {
        /// <summary>
        /// mVal is public, so the wrapped value can also be read or replaced directly, bypassing
        /// the getters.
        /// </summary>
        public T mVal = default(T); //这里是字面值

        public AbsParams(T i)
        {
            mVal = i;
        }
    }

    public class Param_int : AbsParams<int>
    {
        //多态方法，使用父类init构造函数传入参数

        public Param_int(int t) : base(t) { }

        public override int GetInt()
        {
            return  mVal;
        }
    }

    public class Param_bool : AbsParams<bool>
    {
        public Param_bool(bool t) : base(t) { }

        public override bool GetBool()
        {
            return mVal;
        }
    }

    public class Param_string : AbsParams<string>
    {
        public Param_string(string t) : base(t) { }

        public override string GetString()
        {
            return mVal;
        }
    }

    public class Param_Vector3 : AbsParams<UnityEngine.Vector3>
    {
        public Param_Vector3(UnityEngine.Vector3 t) : base(t) { }

        public override UnityEngine.Vector3 GetVector3()
        {
            return mVal;
        }
    }

    public class Param_object : AbsParams<object>
    {
        public Param_object(object t) : base(t) { }

        public override object Getobject()
        {
            return mVal;
        }
    }

    public class Param_del : AbsParams<Action>
    {
        public Param_del(Action t) : base(t) { }

        /// <summary>
        /// Returns the stored delegate without invoking it; it is null if null was wrapped.
        /// </summary>
        public override Action GetDel()
        {
            return mVal;
        }
    }

    public class Param_Sprite : AbsParams<UnityEngine.Sprite>
    {
        public Param_Sprite(UnityEngine.Sprite t) : base(t) { }

        public override UnityEngine.Sprite GetSprite()
        {
            return mVal;
        }
    }
}
