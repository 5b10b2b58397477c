/*
 * Camera and gallery access for Lua scripts, covering availability checks, photo and video capture
 * or selection, and uploads into a document table.
 */
namespace Velrinex.Client.Common.Lua;

public interface IMediaService {
    bool IsCameraAvailable { get; }

    bool IsPhotoGalleryAvailable { get; }

    bool IsVideoGalleryAvailable { get; }

    /// <summary>
    /// Both uploads return an ILuaTask. documentColumn and guid default to empty strings when they
    /// are left out.
    /// </summary>
    ILuaTask UploadVideo(ILuaEngine luaEngine, IVideo video, string documentTable, string pictureName, string documentColumn = "", string guid = "");

    ILuaTask UploadPicture(ILuaEngine luaEngine, string photoBase64, string documentTable, string pictureName, string documentColumn = "", string guid = "");

    void SelectPhoto(string callbackWithStringParameter);

    void TakePhoto(string callbackWithStringParameter);

    void TakeAndSavePhoto(string documentTable, string pictureName, string documentColumn = "", string guid = "");

    void SelectAndSavePhoto(string documentTable, string pictureName, string documentColumn = "", string guid = "");

    void StartRecordVideo(string callbackFunction);

    void AddEvent(string eventName, string luaFunctionName);
}
