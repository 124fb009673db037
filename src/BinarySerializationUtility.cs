/*
 * Turns save data into bytes and back. Objects are written as UTF-8 JSON the way Unity serializes
 * them: public fields and [SerializeField] private fields, no properties, so Vector3 and Color keep
 * only their components. A class without a parameterless constructor is created without running
 * one, and a loaded list replaces the one a field initializer made instead of being appended to.
 * Encrypt and Decrypt wrap the bytes in AES with the key and IV below; data files in Resources are
 * plain JSON and are read without Decrypt.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

public static class BinarySerializationUtility
{
    private static readonly byte[] key = Encoding.UTF8.GetBytes("SaveFileEncryptionKey-32-bytes!!");
    private static readonly byte[] iv = Encoding.UTF8.GetBytes("SaveFileIV-16byt");

    private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
    {
        ContractResolver = new UnityFieldsContractResolver(),
        ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        ObjectCreationHandling = ObjectCreationHandling.Replace,
        ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
        NullValueHandling = NullValueHandling.Include,
        MissingMemberHandling = MissingMemberHandling.Ignore
    };

    public static byte[] Serialize(object data)
    {
        return GetBytes(JsonConvert.SerializeObject(data, settings));
    }

    public static T Deserialize<T>(byte[] bytes)
    {
        return JsonConvert.DeserializeObject<T>(GetString(bytes), settings);
    }

    public static byte[] GetBytes(string text)
    {
        return Encoding.UTF8.GetBytes(text);
    }

    public static string GetString(byte[] bytes)
    {
        return Encoding.UTF8.GetString(bytes);
    }

    public static byte[] Encrypt(byte[] bytes)
    {
        using (Aes aes = Aes.Create())
        using (ICryptoTransform encryptor = aes.CreateEncryptor(key, iv))
        {
            return encryptor.TransformFinalBlock(bytes, 0, bytes.Length);
        }
    }

    public static byte[] Decrypt(byte[] bytes)
    {
        using (Aes aes = Aes.Create())
        using (ICryptoTransform decryptor = aes.CreateDecryptor(key, iv))
        {
            return decryptor.TransformFinalBlock(bytes, 0, bytes.Length);
        }
    }

    public static void EncryptData(ref byte[] bytes)
    {
        bytes = Encrypt(bytes);
    }

    public static void DecryptData(ref byte[] bytes)
    {
        bytes = Decrypt(bytes);
    }

    private class UnityFieldsContractResolver : DefaultContractResolver
    {
        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            List<MemberInfo> members = new List<MemberInfo>();
            List<Type> hierarchy = new List<Type>();
            for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
            {
                hierarchy.Insert(0, t);
            }

            foreach (Type t in hierarchy)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsDefined(typeof(CompilerGeneratedAttribute), false))
                        continue;

                    if (field.IsPublic || field.IsDefined(typeof(SerializeField), true))
                        members.Add(field);
                }
            }
            return members;
        }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);
            property.Readable = true;
            property.Writable = true;
            property.Ignored = false;
            return property;
        }

        protected override JsonObjectContract CreateObjectContract(Type objectType)
        {
            JsonObjectContract contract = base.CreateObjectContract(objectType);
            if (!objectType.IsValueType && !objectType.IsAbstract && objectType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
            {
                contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
                contract.DefaultCreatorNonPublic = false;
            }
            return contract;
        }
    }
}
