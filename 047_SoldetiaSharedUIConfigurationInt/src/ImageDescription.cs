namespace Soldetia.Shared.UIConfiguration.Interface
{
    /// <summary>
    /// Class for describtion a picture.
    /// </summary>
    public class ImageDescription : Soldetia.Shared.Common.BaseProperty
    {
        /// <summary>
        /// Image URI source
        /// </summary>
        private string _imagePath;
        /// <summary>
        /// describtion text for the picture
        /// </summary>
        private string _imageText;
        /// <summary>
        /// Initializes a new instance of the ImageDescription class.
        /// </summary>
        public ImageDescription()
        {
            // Both start as empty strings rather than null, so bindings and string calls on a
            // fresh instance see "" and IsValid returns false.
            ImageText = "";
            ImagePath = "";
        }

        /// <summary>
        /// Initializes a new instance of the ImageDescription class.
        /// </summary>
        /// <param name="imagePath">The image URI source</param>
        /// <param name="imageText">The describtion text</param>
        public ImageDescription(string imagePath, string imageText)
        {
            ImageText = imageText;
            ImagePath = imagePath;
        }

        /// <summary>
        /// Gets or sets the image URI source
        /// </summary>
        public string ImagePath
        {
            get
            {
                return _imagePath;
            }

            set
            {
                _imagePath = value;
                // The setter raises the change notice on every assignment, even when the value is
                // unchanged.
                this.OnPropertyChanged("ImagePath");
            }
        }

        /// <summary>
        /// Gets or sets the describtion text for the picture
        /// </summary>
        public string ImageText
        {
            get
            {
                return _imageText;
            }

            set
            {
                _imageText = value;
                this.OnPropertyChanged("ImageText");
            }
        }

        /// <summary>
        /// Method for checking the validity of image description
        /// </summary>
        /// <returns>true, if the image description is valid</returns>
        public bool IsValid()
        {
            // Only the path counts: an item with an empty or null ImagePath is invalid even if it
            // has text, and a text-only image is never treated as present.
            return !string.IsNullOrEmpty(ImagePath);
        }
    }
}
