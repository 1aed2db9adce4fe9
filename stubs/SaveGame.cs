// Stand-in for the SaveGame Free asset (BayatGames.SaveGameFree), which can't be had here: a value is
// kept as JSON in a file named by its key under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

namespace BayatGames.SaveGameFree {

public static class SaveGame {
  private static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new EngineFields() };

  public static void Save<T>(string identifier, T obj) {
    File.WriteAllText(PathOf(identifier), JsonConvert.SerializeObject(obj, settings));
  }

  public static T Load<T>(string identifier) {
    var path = PathOf(identifier);
    return File.Exists(path) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(path), settings) : default(T);
  }

  private static string PathOf(string identifier) { return Path.Combine(Application.persistentDataPath, identifier); }

  // The engine's rule: public fields and [SerializeField] fields, whatever their access.
  private class EngineFields : DefaultContractResolver {
    protected override List<MemberInfo> GetSerializableMembers(Type objectType) {
      return objectType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
        .Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField), true)).Cast<MemberInfo>().ToList();
    }

    protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization) {
      var property = base.CreateProperty(member, memberSerialization);
      property.Readable = property.Writable = true;
      return property;
    }
  }
}

}
