/*
 * Declares Achievement as a ScriptableObject type, held in lists by Account.
 */
using UnityEngine;

namespace ZalriFen.Data
{
    public class Achievement : ScriptableObject
    {
    }
}
