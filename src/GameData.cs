/*
 * Declares three small enums; the first member of each is its default value.
 */
using LitJson;
using Mono.Data.Sqlite;
using UnityEngine;

public enum DisableOperation : int
{
    No,
    Tower,
    Seed
}

public enum LevelType
{
    Default,
    CannotCreateTurret,
}

public enum LockType
{
    Spicy,
    Pepper,
}
