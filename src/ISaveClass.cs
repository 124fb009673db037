/*
 * Contract for saving and loading any class type that has a public parameterless constructor, with
 * results delivered through callbacks rather than return values. Save reports a SaveResult and a
 * string, while Load hands back the object together with a SaveResult and a string, so callers
 * should check the result before using the object. The encrypted flag given to a load must match
 * the one used when the data was saved.
 */
using UnityEngine.Events;

/// <summary>
/// Interface for the save class. We need to create different implementations for each platform if we want to use cloud save.
/// </summary>
public interface ISaveClass
{
    /// <summary>
    /// Generic method to Save data to a file or cloud service.
    /// </summary>
    /// <typeparam name="T">The type of data to save to a file or cloud service.</typeparam>
    /// <param name="dataToSave">Object to serialize and save</param>
    /// <param name="path">The path where you want to save the file or the document to save on cloud</param>
    /// <param name="CompleteMethod">Method to call when the save has finished. The result is use to warn the user if the save was successful or not</param>
    void Save<T>(T dataToSave, string path, UnityAction<SaveResult, string> CompleteMethod, bool encrypted) where T:class, new();

    /// <summary>
    /// Generic method to load
    /// </summary>
    /// <typeparam name="T"> The data type you want to load, I.e a custom Person data type.</typeparam>
    /// <param name="path">The exact path you want to load from, I.e Users/Ninja/MyFile/MySaveFile1.When using Firebase this will be the document path to load</param>
    /// <param name="LoadCompleteMethod">The method to call from our game manager when we have finished loading</param>
    /// <param name="encrypted">Do we want to encrypt the save and thus decrypt the load or not</param>
    /// <param name="fromResources">If the file is located in resources we need to get the data in a slightly different way</param>
    void Load<T>(string path, UnityAction<T, SaveResult, string> LoadCompleteMethod, bool encrypted, bool fromResources) where T:class, new();


    /// <summary>
    /// Clears all saved data under the given path; neither clear method reports whether it
    /// succeeded or failed.
    /// </summary>
    void ClearAllData(string path);

    /// <summary>
    /// Clears the single save at the given path and leaves other saves in place.
    /// </summary>
    void ClearSingleSave(string path);
}
