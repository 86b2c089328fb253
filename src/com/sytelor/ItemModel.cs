using System;
using UnityEngine;

namespace com.sytelor
{
    [Serializable]
    public class ItemModel
    {

    }
}
