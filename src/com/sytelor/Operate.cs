/*
 * Bundles callbacks that take a camera list: one constructor stores a before step that also gets
 * an int, plus an after step; the other stores only Capture_BeforeOperate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.sytelor
{
    public class Operate
    {

        public Operate(Action<int, List<Camera>> p_before, Action<List<Camera>> p_after)
        {
            this.BeforeOperate = p_before;
            this.AfterOperate = p_after;
        }
        /// <summary>
        /// BeforeOperate and AfterOperate are left null by this constructor.
        /// </summary>
        public Operate(Action<List<Camera>> p_Capture)
        {
            this.Capture_BeforeOperate = p_Capture;
        }
        public Action<List<Camera>> Capture_BeforeOperate { get; set; }
        public Action<int, List<Camera>> BeforeOperate { get; set; }
        public Action<List<Camera>> AfterOperate { get; set; }
    }
}
