using System;
using UnityEngine;

namespace tg42
{
    /// <summary>
    /// One timer event of TimerManager: what it is, how often it fires and how far it has got.
    /// </summary>
    public class Timer
    {
        public int id;
        //命名计时器的名字，无名为null
        public string name;
        public GameObject owner;
        //间隔（秒）
        public float interval;
        //触发次数
        public uint repeat;
        //已触发次数
        public uint count;
        //添加时传入的数据，回调可读取
        public object userData;
        //为true时不受Time.timeScale影响
        public bool ignoreTimeScale;
        public Action<Timer> callBack;
        //距上次触发经过的时间
        public float elapsed;
    }
}
