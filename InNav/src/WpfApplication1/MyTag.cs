/*
 * Holds per-item state: a name, an owning object, the brush given at construction, a pushed flag
 * and a mouse-button handler field. Each is read and written through plain properties or the
 * public field.
 */
using System.Windows.Input;
using System.Windows.Media;

namespace WpfApplication1
{
    class MyTag
    {
        string name;

        public bool Pushed
        {
            get { return pushed; }
            set { pushed = value; }
        }
        bool pushed;
        object owner;
        public MouseButtonEventHandler Hendler;

        Brush originalColor;

        /// <summary>
        /// Leaves name and the brush null and pushed false; the three-argument constructor runs
        /// this first.
        /// </summary>
        public MyTag()
        {
            pushed = false;
            owner = null;
        }
        public MyTag(string name, object owner, Brush color) :
            this()
        {
            this.name = name;
            this.owner = owner;
            originalColor = color;
        }



        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public object Owner
        {
            get { return owner; }
            set { owner = value; }
        }
        public Brush OriginalColor
        {
            get { return originalColor; }
            set { originalColor = value; }
        }
    }

}
