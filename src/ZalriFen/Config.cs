/*
 * Holds serialized settings: a current user id, plus on/off flags and levels for sound effects and
 * music, with levels defaulting to 8 and 4.
 */
using UnityEngine;
using ZalriFen.Managers;

namespace ZalriFen {

  public class AccountConfig {

  }

  public class ApplicationConfig {
    [Header("Account")]
    [SerializeField] protected string currentUserUuid;

    [Header("Config")]
    [SerializeField] protected bool enableSFX = true;
    [SerializeField] protected float levelSFX = 8f;
    [SerializeField] protected bool enableMusic = true;
    [SerializeField] protected float levelMusic = 4f;
  }

}
