/*
 * Label subclasses with no behaviour of their own. LabelCustom adds only a SetPadding flag, true
 * by default.
 */
using Xamarin.Forms;

namespace NorraTro.Peace.Controls
{
    public class LabelCustom : Label {
        /// <summary>
        /// A plain CLR property, not bindable, so changing it raises no change notification.
        /// </summary>
        public bool SetPadding
        {
            get { return setPadding; }
            set { setPadding = value; }
        }

        private bool setPadding = true;

        public LabelCustom() {
        }
    }

    public class LabelDescription : Label { public LabelDescription() { } }
    public class LabelDescriptionNormal : Label { public LabelDescriptionNormal() { } }
    public class LabelDescriptionSmall : Label { public LabelDescriptionSmall() { } }
    public class LabelDescriptionSmaller : Label { public LabelDescriptionSmaller() { } }

}
