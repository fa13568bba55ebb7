using System;
using System.Collections.Generic;

namespace モ.Sdk
{
    /// <summary>
    /// A data model: AddCallBack collects the model's reply handlers by message name,
    /// RegisterCallBack puts them in the shared table Registered, UnRegisterCallBack takes them out.
    /// </summary>
    public abstract class BaseModel
    {
        //所有已注册的回调，按消息名
        public static readonly Dictionary<string, Action<string>> Registered = new Dictionary<string, Action<string>>();

        //本模型的回调，按消息名
        protected readonly Dictionary<string, Action<string>> callBacks = new Dictionary<string, Action<string>>();

        public virtual void Init()
        {
            AddCallBack();
            RegisterCallBack();
        }

        /// <summary>
        /// Fills callBacks (with AddCallBack(name, callBack)).
        /// </summary>
        public abstract void AddCallBack();

        protected void AddCallBack(string name, Action<string> callBack)
        {
            callBacks[name] = callBack;
        }

        public virtual void RegisterCallBack()
        {
            foreach (KeyValuePair<string, Action<string>> item in callBacks)
            {
                Registered[item.Key] = item.Value;
            }
        }

        public virtual void UnRegisterCallBack()
        {
            foreach (KeyValuePair<string, Action<string>> item in callBacks)
            {
                if (Registered.TryGetValue(item.Key, out Action<string> callBack) && callBack == item.Value)
                    Registered.Remove(item.Key);
            }
        }
    }
}
