/*
 * Pairs a photo file path with an image source built from that same path, plus a removal command
 * supplied by its creator.
 */
using Microsoft.Maui.Controls;
using System.Windows.Input;

namespace SelvoLio.ViewModels
{
    public class CapturedPhotoModel
    {
        public CapturedPhotoModel(string filePath)
        {
            FilePath = filePath;
            Image = ImageSource.FromFile(filePath);
        }

        public string FilePath { get;  }

        public ImageSource Image { get; }

        /// <summary>
        /// Init-only, so it can only be set in an object initializer at creation; it stays null
        /// when the creator leaves it out.
        /// </summary>
        public ICommand RemoveCommand { get; init; }
    }
}
