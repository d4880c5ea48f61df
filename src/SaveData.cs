/*
 * Saves the game's settings and progress to one binary file and restores them. Every value lives
 * in a static field of SaveData. Serializing any SaveData instance writes the current statics
 * under fixed keys, and deserializing runs the special constructor, which writes them back.
 * SaveLoad adds a default path and the file handling, and both directions look up types through
 * VersionDeserializationBinder.
 */
using System;
using System.Runtime.Serialization;
using System.Reflection;
using System.IO;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;

[Serializable]
public class SaveData : ISerializable {


    /// <summary>
    /// These are static, so the whole game shares one copy. Instances hold no state of their own.
    /// </summary>
    public static int saveBestMatch;
    public static int saveMatchNumber;
    public static int saveSkinChoice;
    public static float saveSpeedSens;
    public static bool saveIsSoundOn;
    public static bool saveHasRated;
    public static bool saveHasTuted;

    /// <summary>
    /// These key names must match the ones read in the deserializing constructor, or GetValue
    /// throws for a missing key on load.
    /// </summary>
    public void GetObjectData(SerializationInfo info, StreamingContext ctxt) {
        info.AddValue("saveBestMatch", saveBestMatch);
        info.AddValue("saveMatchNumber", saveMatchNumber);
        info.AddValue("saveSkinChoice", saveSkinChoice);
        info.AddValue("saveSpeedSens", saveSpeedSens);
        info.AddValue("saveIsSoundOn", saveIsSoundOn);
        info.AddValue("saveHasRated", saveHasRated);
        info.AddValue("saveHasTuted", saveHasTuted);
    }

	public SaveData() {}

	/// <summary>
	/// The formatter calls this during Deserialize. It fills the static fields directly, which is
	/// how Load takes effect.
	/// </summary>
	public SaveData(SerializationInfo info, StreamingContext ctxt) {
        saveBestMatch = (int)info.GetValue("saveBestMatch", typeof(int));
        saveMatchNumber = (int)info.GetValue("saveMatchNumber", typeof(int));
        saveSkinChoice = (int)info.GetValue("saveSkinChoice", typeof(int));
        saveSpeedSens = (float)info.GetValue("saveSpeedSens", typeof(float));
        saveIsSoundOn = (bool)info.GetValue("saveIsSoundOn", typeof(bool));
        saveHasRated = (bool)info.GetValue("saveHasRated", typeof(bool));
        saveHasTuted = (bool)info.GetValue("saveHasTuted", typeof(bool));

    }





}

public class SaveLoad {

    public static string currentFilePath = Application.persistentDataPath + @"/SaveDataVBall.bf";


    public static void Save() {
        Save(currentFilePath);
    }

    public static void Save(string filePath) {

        // A fresh instance is enough because GetObjectData reads only the statics.
        SaveData saveData = new SaveData();

        // FileMode.Create replaces any earlier save.
        Stream stream = File.Open(filePath, FileMode.Create);
        BinaryFormatter bfrmt = new BinaryFormatter();
        bfrmt.Binder = new VersionDeserializationBinder();
        bfrmt.Serialize(stream, saveData);
        stream.Close();
    }

    public static void Load() {
        Load(currentFilePath);
    }

    public static void Load(string filePath) {
        if(File.Exists(filePath)) {
            using Stream stream = File.Open(filePath, FileMode.Open);
            BinaryFormatter bfrmt = new BinaryFormatter();
            bfrmt.Binder = new VersionDeserializationBinder();
            // The returned object is not used after this; its constructor has already set the
            // static fields.
            SaveData saveData = (SaveData)bfrmt.Deserialize(stream);
        }
		else {
            // When there is no save file yet, start from defaults: speed sensitivity 2, sound on,
            // and nothing rated or tutored.
            SaveData.saveBestMatch = 0;
			SaveData.saveMatchNumber = 0;
			SaveData.saveSkinChoice = 0;
			SaveData.saveSpeedSens = 2f;
            SaveData.saveIsSoundOn = true;
			SaveData.saveHasRated = false;
			SaveData.saveHasTuted = false;        

        }




    }

}

/// <summary>
/// Binds a saved type name to this assembly's type, whatever assembly version wrote it, so a save
/// written by an earlier build still loads.
/// </summary>
public sealed class VersionDeserializationBinder : SerializationBinder {

    public override Type BindToType(string assemblyName, string typeName) {
        return Type.GetType(typeName + ", " + Assembly.GetExecutingAssembly().FullName);
    }

}
