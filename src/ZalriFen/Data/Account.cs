/*
 * Describes a player account as a ScriptableObject asset: first and last name, email, age and a
 * list of Achievement assets.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ZalriFen.Data
{
    public class Account : ScriptableObject
    {
        private string firstName;
        private string lastName;
        private string email;
        private int age;
        private List<Achievement> achievements;
    }
}
