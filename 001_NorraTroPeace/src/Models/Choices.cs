/*
 * Models one selectable option in a category, identified by a category key and a title key, with
 * display text, descriptions, visibility and a bullet that follows the selection. Setters raise
 * PropertyChanged with names taken from the string table. Setting IsSelected first updates
 * BulletText and BulletImage, each raising its own change, and then raises the selection's own
 * notification. Both constructors throw on a null or empty key before any state is set, while
 * other failures in the constructors and in event handlers are swallowed. CategoryShowBullet and
 * CategoryMargin change without any notification.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using NorraTro.Peace.Code;

using Xamarin.Forms;

namespace NorraTro.Peace.Models
{
    public class Choices : INotifyPropertyChanged
    {
        private string categoryKey;
        private string titleKey;
        private string categoryDisplay;
        private string categoryDescription;
        private string titleDisplay;
        private string titleDescription;
        private bool isSelected = false;
        private bool isVisible = true;
        /// <summary>
        /// The bullet text starts with the same string SetBulletText uses for an unselected item.
        /// </summary>
        private string bulletText = Localization.StringTable.StringAt1127();
        private string bulletImage = Localization.StringTable.StringAt982();
        private bool categoryShowBullet = true;

        /// <summary>
        /// Default category spacing is 15 above and 10 below with no side margins; the full
        /// constructor replaces it only when a margin is passed.
        /// </summary>
        private Thickness categoryMargin = new Thickness(0, 15, 0, 10);

        public string CategoryKey
        {
            get => categoryKey;
            set
            {
                categoryKey = value;
                // Event names come from the string table rather than CallerMemberName, so
                // listeners receive whatever name the table returns for each property.
                OnPropertyChanged(Localization.StringTable.StringAt1117());
            }
        }

        public string TitleKey
        {
            get => titleKey;
            set
            {
                titleKey = value;
                OnPropertyChanged(Localization.StringTable.StringAt1118());
            }
        }

        public string CategoryDisplay
        {
            get => categoryDisplay;
            set
            {
                categoryDisplay = value;
                OnPropertyChanged(Localization.StringTable.StringAt1119());
            }
        }

        public string CategoryDescription
        {
            get => categoryDescription;
            set
            {
                categoryDescription = value;
                OnPropertyChanged(Localization.StringTable.StringAt1120());
            }
        }

        public string TitleDisplay
        {
            get => titleDisplay;
            set
            {
                titleDisplay = value;
                OnPropertyChanged(Localization.StringTable.StringAt1121());
            }
        }

        public string TitleDescription
        {
            get => titleDescription;
            set
            {
                titleDescription = value;
                OnPropertyChanged(Localization.StringTable.StringAt1122());
            }
        }

        public bool IsSelected
        {
            get => isSelected;
            set
            {
                isSelected = value;

                // Passing the bool binds to the overload that updates the bullet text and image,
                // each raising its own change. The selection notification comes after, so its
                // handlers already see the new bullet.
                OnPropertyChanged(isSelected); //do not change order
                OnPropertyChanged(Localization.StringTable.StringAt1123());
            }
        }

        public bool IsVisible
        {
            get => isVisible;
            set
            {
                isVisible = value;
                OnPropertyChanged(Localization.StringTable.StringAt1124());
            }
        }

        public string BulletText
        {
            get => bulletText;
            set
            {
                bulletText = value;
                OnPropertyChanged(Localization.StringTable.StringAt1125());
            }
        }

        public string BulletImage
        {
            get => bulletImage;
            set
            {
                bulletImage = value;
                OnPropertyChanged(Localization.StringTable.StringAt1126());
            }
        }

        /// <summary>
        /// No change event is raised here or in CategoryMargin, so a binding that already shows the
        /// old value is not refreshed.
        /// </summary>
        public bool CategoryShowBullet
        {
            get => categoryShowBullet;
            set
            {
                categoryShowBullet = value;
            }
        }

        public Thickness CategoryMargin
        {
            get => categoryMargin;
            set
            {
                categoryMargin = value;
            }
        }

        /// <summary>
        /// The key check throws outside the try, so the exception reaches the caller. Assigning
        /// isSelected to IsSelected re-applies the field's initial false through the setter, which
        /// sets the unselected bullet text and image.
        /// </summary>
        public Choices(string categoryKey, string titleKey)
        {
            if (string.IsNullOrEmpty(categoryKey) || string.IsNullOrEmpty(titleKey))
            {
                throw new Exception(Localization.StringTable.StringAt1128());
            }
            try
            {
                CategoryKey = categoryKey;
                TitleKey = titleKey;
                IsSelected = isSelected;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Applies the same key check, then assigns each value in order. A failure part-way through
        /// is swallowed and leaves the remaining values at their defaults.
        /// </summary>
        public Choices(string categoryKey, string titleKey, string categoryDisplay, string categoryDescription, string titleDisplay, string titleDescription, bool isSelected, bool isVisible, bool categoryShowBullet = true, Thickness? categoryMargin = null)
        {
            if (string.IsNullOrEmpty(categoryKey) || string.IsNullOrEmpty(titleKey))
            {
                throw new Exception(Localization.StringTable.StringAt1128());
            }
            try
            {
                CategoryKey = categoryKey;
                TitleKey = titleKey;
                this.categoryDisplay = categoryDisplay;
                CategoryDescription = categoryDescription;
                TitleDisplay = titleDisplay;
                TitleDescription = titleDescription;
                IsSelected = isSelected;
                IsVisible = isVisible;
                CategoryShowBullet = categoryShowBullet;

                // The nullable parameter lets the margin be omitted; null keeps the default
                // Thickness.
                if (categoryMargin != null)
                {
                    CategoryMargin = (Thickness)categoryMargin;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Updates the text and then the image; a failure in the text step skips the image step,
        /// and either failure is swallowed.
        /// </summary>
        private void OnPropertyChanged(bool value)
        {
            try
            {
                SetBulletText(value);

                SetBulletImage(value);
            }
            catch
            {
            }
        }

        private void SetBulletText(bool value)
        {
            if (value)
            {
                BulletText = Localization.StringTable.StringAt1129();
            }
            else
            {
                BulletText = Localization.StringTable.StringAt1127();
            }
        }

        /// <summary>
        /// Callable from outside the class; the parameter shadows the field, so the image follows
        /// the passed value rather than the current selection. The path comes from
        /// VelraVan.Code.Utilities.GetResource, and any failure keeps the previous image.
        /// </summary>
        public void SetBulletImage(bool isSelected)
        {
            try
            {
                if (isSelected)
                {
                    BulletImage = VelraVan.Code.Utilities.GetResource(Localization.StringTable.StringAt811(), null);
                }
                else
                {
                    BulletImage = VelraVan.Code.Utilities.GetResource(Localization.StringTable.StringAt810(), null);
                }
            }
            catch
            {
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged only when there are subscribers; an exception from a handler is
        /// swallowed, so the rest of the setter still runs.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            try
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
            catch
            {
            }
        }
    }
}
