/// <summary>
/// Which component DGPicture puts a loaded picture into.
/// </summary>
public enum ImageType
{
    UIImage
}
