/*
 * Builds a WPF 3D scene of a multi-floor building inside a Viewport3D, then handles camera
 * control, room selection and route drawing on it. The constructor calls CreateWorld. CreateWorld
 * converts each map item's grid coordinates through getX/getY/getZ into scene positions and draws
 * floor tiles, walls, doors and NFC tags. Each room gets its own clickable element, registered in
 * DictiUIObject with its original color. A left press must be held for the timer interval before
 * mouse moves rotate the camera, and a release that ends such a drag is flagged in hendled so
 * Ui3D_MouseUp ignores it. ColoredPath appends the route as the viewport's last child, and
 * RemovePath removes the last child.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using Color = System.Windows.Media.Color;
using Models = System.Windows.Media.Media3D;
using static WpfApplication1.Map.Objects.MapObject;
using WpfApplication1.Map.Objects;
using System.Windows.Input;
using System.Windows;

namespace WpfApplication1.Map._3D
{
    public class _3DMap
    {
        private Viewport3D plocha3D;
        /// <summary>
        /// Becomes true only after a press has been held until Tick fires; the MouseMove handler
        /// rotates the camera only while it is true.
        /// </summary>
        private bool canMove = false;

        /// <summary>
        /// Its Camera becomes the viewport camera in CreateWorld; the mouse handlers drive it
        /// through MoveByMouse.
        /// </summary>
        public Utils.Graphics3DCamera camera = new Utils.Graphics3DCamera() { Camera = new PerspectiveCamera() { Position = new Point3D(0, 300, 80), LookDirection = new Vector3D(0, -30, -150) }, DefZoom = 230, DefAngleHor = 130, DefAngleVer = 40, StepAngle = 10, StepZoom = 10 };
        /// <summary>
        /// Delays the start of a drag so that a short click selects a room instead of rotating; its
        /// interval and Tick handler are set in the constructor.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer();
        private AmbientLight ambientLight = new AmbientLight() { Color = Colors.White };

        /// <summary>
        /// These angles start at 0 and are passed to every ToVisual3D call in this class, but
        /// nothing here changes them.
        /// </summary>
        private RotateTransform3D rotateX = new RotateTransform3D(new Models.AxisAngleRotation3D(new Vector3D(1, 0, 0), 0));
        private RotateTransform3D rotateY = new RotateTransform3D(new Models.AxisAngleRotation3D(new Vector3D(0, 1, 0), 0));
        private RotateTransform3D rotateZ = new RotateTransform3D(new Models.AxisAngleRotation3D(new Vector3D(0, 0, 1), 0));
        private RotateTransform3D textRotateY = new RotateTransform3D(new Models.AxisAngleRotation3D(new Vector3D(0, 1, 0), 0));

        private Color colorHrana = Colors.Black;
        private Color[] colorsChodba = new Color[] { Colors.LightGray, Colors.LightCoral, Colors.LightSlateGray, Colors.LightSalmon };
        private Color[] colorsMistnost = new Color[] { Colors.LightBlue, Colors.Maroon, Colors.Navy };
        private Color colorVytah = Colors.Orange;
        private Color colorWC = Colors.GreenYellow;
        private Color black = Colors.Black;
        /// <summary>
        /// colorMistnostNum is the cursor GetColorMistnost advances through colorsMistnost.
        /// </summary>
        private int colorChodbaNum = 0, colorMistnostNum = 0;
        /// <summary>
        /// True while a route visual is the last child of the viewport; RemovePath relies on this
        /// to know it may remove that child.
        /// </summary>
        public bool IsPath = false;
        /// <summary>
        /// One rotation instance shared by every room label, so turning it turns all labels
        /// together; it starts at 220 degrees and is changed both by camera mouse moves and by the
        /// Left/Right keys.
        /// </summary>
        AxisAngleRotation3D textRot_y = new AxisAngleRotation3D(new Vector3D(0, 1, 0), 220);
        /// <summary>
        /// Invoked from Ui3D_MouseUp with the selected MapObject as sender.
        /// </summary>
        public System.Windows.Input.MouseButtonEventHandler Selected_Hendler;

        // Transformations
        private TranslateTransform3D center;
        /// <summary>
        /// Created in CreateWorld and placed in the camera transform; Window_KeyDown changes rot_x,
        /// rot_y and zoom, and nothing in this class changes rot_z.
        /// </summary>
        private AxisAngleRotation3D rot_x;
        private AxisAngleRotation3D rot_y;
        private AxisAngleRotation3D rot_z;
        private ScaleTransform3D zoom;

        // Vlastnosti mapy
        private double cubeWidth = 4;
        /// <summary>
        /// Vertical distance between floors in scene units; getY multiplies the floor index by it.
        /// </summary>
        private double floorHight = 30;

        private Border Border3D;

        /// <summary>
        /// Maps each room's clickable element to its owner and original color; HighlitObject and
        /// returnColors index it directly, so every ModelUIElement3D they reach must be registered
        /// here.
        /// </summary>
        private Dictionary<ModelUIElement3D, ObjectInfo> DictiUIObject = new Dictionary<ModelUIElement3D, ObjectInfo>();

        /// <summary>
        /// True when the latest left-button release ended a drag, telling Ui3D_MouseUp to skip
        /// selection.
        /// </summary>
        private bool hendled = false;

        //Korekce pro posun mapy pro otáčení
        private int xCorrection;
        /// <summary>
        /// Offsets that centre the building on the origin: with building.X = 10, xCorrection =
        /// 10/2*4 = 20, so columns 0 and 10 map to x = -20 and x = 20; with three floors,
        /// zCorrection = 15*2 = 30, so floors 0 and 2 map to y = -30 and y = 30.
        /// </summary>
        private double zCorrection;
        /// <summary>
        /// Added to cubeWidth in getX and getZ as spacing between tiles; at 0, neighbouring tiles
        /// touch.
        /// </summary>
        private double gap = 0;

        public _3DMap(Viewport3D plocha, Building building, MouseButtonEventHandler hendler, Border border3D)
        {
            plocha3D = plocha;
            Border3D = border3D;
            // A press must be held 200 ms before dragging rotates the map.
            timer.Interval = new TimeSpan(days: 0, hours: 0, minutes: 0, seconds: 0, milliseconds: 200);
            timer.Tick += Tick;
            // CreateWorld subscribes the Border mouse handlers, which fire only later, so
            // assigning Selected_Hendler afterwards is still in time for the first click.
            CreateWorld(building);
            Selected_Hendler = hendler;
        }

        
        /// <summary>
        /// Po doběhnutí času uživatel rotuje mapou
        /// </summary>
        private void Tick(object sender, EventArgs e)
        {
            // Stopping here makes the timer fire once per press.
            timer.Stop();
            canMove = true;
        }

        /// <summary>
        /// Vytvoření objektů mapy a nastavení kamery
        /// </summary>
        private void CreateWorld(Building building)
        {
            //Vyčisti
            plocha3D.Children.Clear();

            //nastav kameru
            plocha3D.Camera = camera.Camera;
            // One zoom-in step from the camera helper's defaults places the camera before any
            // user input.
            camera.MoveByButtons(Utils.Graphics3DCamera.EnumCameraMoveButtons.ZoomIn, 0, 0);

            //otáčení mapou
            Border3D.PreviewMouseLeftButtonDown += (a, b) =>
            {
                // Each press starts with rotation off, so a drag needs a fresh hold.
                canMove = false;
                camera.MoveByMouse(Utils.Graphics3DCamera.EnumCameraMoveMouse.Start, b.GetPosition(Border3D), textRot_y);
                timer.Start();
            };
            Border3D.MouseMove += (a, b) =>
            {
                if (canMove)
                {
                    camera.MoveByMouse(Utils.Graphics3DCamera.EnumCameraMoveMouse.Move, b.GetPosition(Border3D), textRot_y);
                }

            };
            // Runs as a preview event before the room's MouseUp. It records whether the press
            // turned into a drag (canMove true), so Ui3D_MouseUp can ignore the click that ends
            // a rotation.
            Border3D.PreviewMouseLeftButtonUp += (a, b) =>
            {
                // Stopping the timer means a release before 200 ms never enables rotation.
                this.timer.Stop();
                if (!canMove)
                {
                    this.hendled = false;
                }
                else
                {
                    hendled = true;
                }
                camera.MoveByMouse(Utils.Graphics3DCamera.EnumCameraMoveMouse.Stop, b.GetPosition(Border3D), textRot_y);
                // Resetting here ensures mouse moves after release do not rotate.
                canMove = false;
            };
            // Clears hendled for releases that end outside any room, where Ui3D_MouseUp does not
            // run to clear it.
            Border3D.MouseLeftButtonUp += (a, b) =>
            {
                hendled = false;
            };
            xCorrection = (int)(building.X/2 * cubeWidth);
            // The third dimension of building.Map is used as the floor count.
            zCorrection = floorHight / 2 * (building.Map.GetLength(2) - 1);

            // vytvoření objektů
            Model3DGroup Modely = new Model3DGroup();
            Model3DGroup Walles = new Model3DGroup();
            ModelUIElement3D Ui3D = new ModelUIElement3D();

            Color color;
            foreach (var mapObjects in building.BuildingDictionary)
            {

                foreach (var mapObject in mapObjects.Value)
                {
                    // A fresh group and element for each map object, so each room gets its own
                    // clickable element and its own dictionary key.
                    Modely = new Model3DGroup();
                    Ui3D = new ModelUIElement3D();

                    switch (mapObject.Value.Type)
                    {
                        case EnumMapObject.Hall:
                            // GetColorChodba always returns DarkGray; colorsChodba is not
                            // consulted.
                            color = GetColorChodba();
                            break;

                        case EnumMapObject.Room:
                            color = GetColorMistnost();
                            // The room's name label is placed at its entrance item.
                            MapItem entrance = (mapObject.Value as Room).Entrance;
                            CreateTextBloc(new Point3D(entrance.X, entrance.Y, entrance.Z), mapObject.Value.Name);

                            break;
                        case EnumMapObject.WC:
                            color = colorWC;
                            break;
                        default:
                            color = Colors.Pink;
                            break;
                    }

                    
                    // Stairways get no tiles here; they appear only as part of a drawn route.
                    if (!(mapObject.Value is Stairway))
                    {
                        foreach (var item in mapObject.Value.Items)
                        {
                            //vytvoření krychle
                            Utils.Graphics3DUtils01.CreateBoxColorsOrTextures(Modely, new Point3D() { X = getX(item.X), Y = getY(item.Z), Z =  getZ(item.Y)}, 2, 1.0f / 5.0f, 2, color, colorHrana, colorHrana, colorHrana, colorHrana, color);
                            //stavba zdí 
                            makeWalls(item, Walles);
                            makeDoors(item, Walles);
                            
                        }

                        if (mapObject.Value is Room)
                        {
                            // Each element is new, so the key is never a duplicate; OriginalColor
                            // is what returnColors restores.
                            DictiUIObject.Add(Ui3D, new ObjectInfo(color, mapObject.Value));
                            plocha3D.Children.Add(Utils.Graphics3DUtils01.ToVisual3D(Modely, Ui3D, ambientLight, rotateY, rotateX, rotateZ));
                            // Selection fires on MouseUp, so that it runs after the Border's
                            // PreviewMouseLeftButtonUp has set hendled.
                            Ui3D.MouseUp += Ui3D_MouseUp;
                        }
                        else
                        {
                            // Halls, WCs and other objects get no dictionary entry and no click
                            // handler, so they cannot be selected.
                            plocha3D.Children.Add(Utils.Graphics3DUtils01.ToVisual3D(Modely, ambientLight, rotateY, rotateX, rotateZ));
                        }
                    }
                }

            }

            // Creates a positionIndicator
            if(building.Position != null)
            {
                MapItem postItem = building.Position;
                // Marks the current position with a red ball added to the shared Walles group.
                Utils.Graphics3DUtils01.CreateBall(Walles, new Point3D() {X = getX(postItem.X), Y = getY(postItem.Z), Z = - getZ(postItem.Y) }, 30, 3, 1, Colors.Red);
            }

            // Tags share the Walles group, which is added as one visual after all room and hall
            // visuals.
            makeNfcTags(Walles, building);
            plocha3D.Children.Add(Utils.Graphics3DUtils01.ToVisual3D(Walles, ambientLight, rotateY, rotateX, rotateZ));

            // Transformations
            center = new TranslateTransform3D(0, 0, 0);
            rot_x = new AxisAngleRotation3D(new Vector3D(1, 0, 0), 0);
            rot_y = new AxisAngleRotation3D(new Vector3D(0, 1, 0), 0);
            rot_z = new AxisAngleRotation3D(new Vector3D(0, 0, 1), 0);
            zoom = new ScaleTransform3D(1, 1, 1);

            Transform3DGroup transformation = new Transform3DGroup();
            transformation.Children.Add(zoom);
            transformation.Children.Add(new RotateTransform3D(rot_y));
            transformation.Children.Add(new RotateTransform3D(rot_x));
            transformation.Children.Add(new RotateTransform3D(rot_z));

            plocha3D.Camera.Transform = transformation;

            // Freezing makes the wall group read-only after it has been added to the scene.
            Walles.Freeze();
        }
        /// <summary>
        /// Example with cubeWidth 4, gap 0 and xCorrection 20: getX(3) = 12 - 20 = -8.
        /// </summary>
        private double getX(double x)
        {
            return (cubeWidth + gap) * x - xCorrection;
        }

        /// <summary>
        /// Example with floorHight 30 and zCorrection 30: getY(1) = 30 - 30 = 0, the middle floor
        /// of three.
        /// </summary>
        private double getY(double z)
        {
            return floorHight * z - zCorrection;
        }

        /// <summary>
        /// The map Y axis is negated: getZ(2) = 4 * -2 = -8.
        /// </summary>
        private double getZ(double y)
        {
            return (cubeWidth + gap) * -y;
        }

        private void CreateTextBloc(Point3D position, String text)
        {
            // Takes raw map coordinates and converts them itself, lifting the label 3 units above
            // the floor.
            double x = position.X, y = position.Y, z = position.Z;
            position.X = getX(x);
            position.Y = getY(z) + 3;
            position.Z = getZ(y);
            RotateTransform3D textRotation = new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(0, 1, 0), 0));
            // The label turns about a vertical axis through its own position, using the shared
            // textRot_y so every label rotates with the keyboard and mouse.
            textRotation.Rotation = textRot_y;
            textRotation.CenterX = position.X;
            textRotation.CenterZ = position.Z;
            Model3DGroup text_block = Utils.Graphics3DUtils01.CreateBoxWhitText(text, null, position, 5, 3, 0);
            plocha3D.Children.Add(Utils.Graphics3DUtils01.ToVisual3D(text_block, ambientLight, textRotation, rotateX, rotateZ));
        }

        /// <summary>
        /// Walls A and C are drawn on the -x and +x sides and B and D on the -z and +z sides, each
        /// half a cube width from the tile centre and raised a quarter unit.
        /// </summary>
        private void makeWalls(MapItem mapItem, Model3DGroup walles)
        {
            if (mapItem.WallA == MapItem.EnumWall.Wall)
            {
                Utils.Graphics3DUtils01.CreateBoxColorsOrTextures(walles, new Point3D() { X = getX(mapItem.X) - cubeWidth / 2, Y = getY(mapItem.Z) + 1.0 / 4, Z = getZ(mapItem.Y) }, 1.0f / 5.0f, 0, 2, black, black, black, black, black, black);
            }
            if (mapItem.WallB == MapItem.EnumWall.Wall)
            {
                Utils.Graphics3DUtils01.CreateBoxColorsOrTextures(walles, new Point3D() { X = getX(mapItem.X), Y = getY(mapItem.Z) + 1.0 / 4, Z = getZ(mapItem.Y) - cubeWidth / 2 }, 2, 0, 1.0f / 5.0f, black, black, black, black, black, black);
            }
            if (mapItem.WallC == MapItem.EnumWall.Wall)
            {
                Utils.Graphics3DUtils01.CreateBoxColorsOrTextures(walles, new Point3D() { X = getX(mapItem.X) + cubeWidth / 2, Y = getY(mapItem.Z) + 1.0 / 4, Z = getZ(mapItem.Y) }, 1.0f / 5.0f, 0, 2, black, black, black, black, black, black);
            }
            if (mapItem.WallD == MapItem.EnumWall.Wall)
            {
                Utils.Graphics3DUtils01.CreateBoxColorsOrTextures(walles, new Point3D() { X = getX(mapItem.X), Y = getY(mapItem.Z) + 1.0 / 4, Z = getZ(mapItem.Y) + cubeWidth / 2 }, 2, 0, 1.0f / 5.0f, black, black, black, black, black, black);
            }
        }
        private void makeDoors(MapItem mapItem, Model3DGroup walles)
        {
            // With cubeWidth 4, doorPostion = 2 - 0.25 = 1.75, so each door wall is drawn as two
            // short pieces centred 1.75 from the middle, leaving an opening between them.
            double doorPostion = cubeWidth/2 - (1.0 / 4);

            if (mapItem.WallA == MapItem.EnumWall.Door)
            {
                Utils.Graphics3DUtils01.CreateBoxColorsOrTextures(walles, new Point3D() { X = getX(mapItem.X) - cubeWidth / 2, Y = getY(mapItem.Z) + 1.0 / 4, Z = getZ(mapItem.Y) + doorPostion }, 1.0f / 5.0f, 0, 0.5, black, black, black, black, black, black);
                Utils.Graphics3DUtils01.CreateBoxColorsOrTextures(walles, new Point3D() { X = getX(mapItem.X) - cubeWidth / 2, Y = getY(mapItem.Z) + 1.0 / 4, Z = getZ(mapItem.Y) - doorPostion }, 1.0f / 5.0f, 0, 0.5, black, black, black, black, black, black);
            }
            if (mapItem.WallB == MapItem.EnumWall.Door)
            {
                Utils.Graphics3DUtils01.CreateBoxColorsOrTextures(walles, new Point3D() { X = getX(mapItem.X) - doorPostion, Y = getY(mapItem.Z) + 1.0 / 4, Z = getZ(mapItem.Y) - cubeWidth / 2 }, 0.5, 0, 1.0f / 5.0f, black, black, black, black, black, black);
                Utils.Graphics3DUtils01.CreateBoxColorsOrTextures(walles, new Point3D() { X = getX(mapItem.X) + doorPostion, Y = getY(mapItem.Z) + 1.0 / 4, Z = getZ(mapItem.Y) - cubeWidth / 2 }, 0.5, 0, 1.0f / 5.0f, black, black, black, black, black, black);
            }
            if (mapItem.WallC == MapItem.EnumWall.Door)
            {
                Utils.Graphics3DUtils01.CreateBoxColorsOrTextures(walles, new Point3D() { X = getX(mapItem.X) + cubeWidth / 2, Y = getY(mapItem.Z) + 1.0 / 4, Z = getZ(mapItem.Y) + doorPostion }, 1.0f / 5.0f, 0, 0.5, black, black, black, black, black, black);
                Utils.Graphics3DUtils01.CreateBoxColorsOrTextures(walles, new Point3D() { X = getX(mapItem.X) + cubeWidth / 2, Y = getY(mapItem.Z) + 1.0 / 4, Z = getZ(mapItem.Y) - doorPostion }, 1.0f / 5.0f, 0, 0.5, black, black, black, black, black, black);
            }
            if (mapItem.WallD == MapItem.EnumWall.Door)
            {
                Utils.Graphics3DUtils01.CreateBoxColorsOrTextures(walles, new Point3D() { X = getX(mapItem.X) + doorPostion, Y = getY(mapItem.Z) + 1.0 / 4, Z = getZ(mapItem.Y) + cubeWidth / 2 }, 0.5, 0, 1.0f / 5.0f, black, black, black, black, black, black);
                Utils.Graphics3DUtils01.CreateBoxColorsOrTextures(walles, new Point3D() { X = getX(mapItem.X) - doorPostion, Y = getY(mapItem.Z) + 1.0 / 4, Z = getZ(mapItem.Y) + cubeWidth / 2 }, 0.5, 0, 1.0f / 5.0f, black, black, black, black, black, black);
            }
        }
        /// <summary>
        /// Draws a red marker just inside the named wall, inset 0.2 from it towards the tile
        /// centre.
        /// </summary>
        private void makeNfcTags(Model3DGroup tags, Building b)
        {
            Color red = Colors.Red;
            foreach(NfcTag tag in b.Tags)
            {
                // The wall letter is matched case-insensitively; letters other than a to d draw
                // nothing.
                if (tag.Wall.ToLower().Equals("a"))
                {
                    Utils.Graphics3DUtils01.CreateBoxColorsOrTextures(tags, new Point3D() { X = getX(tag.X) - cubeWidth / 2 + 0.2, Y = getY(tag.Z) + 1.0 / 4, Z = getZ(tag.Y) }, 0.5, 0, 1, red, red, red, red, red, red);
                    
                }else if (tag.Wall.ToLower().Equals("b"))
                {
                    Utils.Graphics3DUtils01.CreateBoxColorsOrTextures(tags, new Point3D() { X = getX(tag.X), Y = getY(tag.Z) + 1.0 / 4, Z = getZ(tag.Y) - cubeWidth / 2 + 0.2 }, 1, 0, 0.5, red, red, red, red, red, red);

                }else if (tag.Wall.ToLower().Equals("c"))
                {
                    Utils.Graphics3DUtils01.CreateBoxColorsOrTextures(tags, new Point3D() { X = getX(tag.X) + cubeWidth / 2 - 0.2, Y = getY(tag.Z) + 1.0 / 4, Z = getZ(tag.Y) }, 0.5, 0, 1, red, red, red, red, red, red);

                }else if (tag.Wall.ToLower().Equals("d"))
                {
                    Utils.Graphics3DUtils01.CreateBoxColorsOrTextures(tags, new Point3D() { X = getX(tag.X), Y = getY(tag.Z) + 1.0 / 4, Z = getZ(tag.Y) + cubeWidth / 2 - 0.2 }, 1, 0, 0.5, red, red, red, red, red, red);

                }
            }
        }

        //metody pro pohyb kamery z wpf
        #region KameraKeys
        public void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // With Shift, Up and Down change the zoom scale by 0.1 on all axes.
            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            {
                switch (e.Key)
                {
                    case Key.Up:
                            zoom.ScaleX += 0.1;
                            zoom.ScaleY += 0.1;
                            zoom.ScaleZ += 0.1;
                        break;
                    case Key.Down:
                            zoom.ScaleX -= 0.1;
                            zoom.ScaleY -= 0.1;
                            zoom.ScaleZ -= 0.1;
                        break;
                }
            }
            else
            {
                // Without Shift, arrow keys rotate the camera by one degree; Left and Right also
                // turn textRot_y by the same amount, so labels turn with the map.
                switch (e.Key)
                {
                    case Key.Up:
                        rot_x.Angle += 1;
                        break;
                    case Key.Down:
                        rot_x.Angle -= 1;
                        break;
                    case Key.Left:
                        rot_y.Angle += 1;
                        textRot_y.Angle += 1;
                        break;
                    case Key.Right:
                        rot_y.Angle -= 1;
                        textRot_y.Angle -= 1;
                        break;
                }
            }
        }
        #endregion       

        /// <summary>
        /// Sender is either a room's clickable element, looked up in DictiUIObject, or a MapObject
        /// passed directly; any other sender leaves owner null, which is then passed on.
        /// </summary>
        public void Ui3D_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // A release that ended a drag leaves hendled true, so no selection happens.
            if (!this.hendled)
            {
                MapObject owner = null;
                if (sender is ModelUIElement3D)
                {
                    owner = DictiUIObject[sender as ModelUIElement3D].Owner;
                }
                else if(sender is MapObject)
                {
                    owner = sender as MapObject;
                }

                List<MapObject> list = new List<MapObject>(1) { owner };
                this.HighlitObject(list);
                // Runs after HighlitObject, so the handler sees the highlighted state.
                Selected_Hendler.Invoke(owner, e);
            }
            // Always cleared, and returnColors then restores every room's original color.
            this.hendled = false;
            this.returnColors();
        }

        /// <summary>
        /// Walks the viewport's children and repaints each registered room: pink if it is in rooms,
        /// gray otherwise.
        /// </summary>
        public void HighlitObject(List<MapObject> rooms)
        {
            Color color;
            MapObject owner = null;
            foreach (Visual3D v3 in plocha3D.Children)
            {
                foreach (ModelUIElement3D uiElement in ((ModelVisual3D)v3).Children)
                {
                    if(DictiUIObject[uiElement] != null)
                    {
                        owner = rooms.Find((MapObject Item) =>
                        {
                            // Membership is tested with Equals against each list item.
                            return DictiUIObject[uiElement].Owner.Equals(Item);
                        });                        
                    }

                    // owner carries over from the previous element when the lookup is skipped;
                    // each search sets it anew.
                    if(owner != null)
                    {
                        color = Colors.Pink;
                    }
                    else
                    {
                        color = Colors.Gray;
                    }
                    

                    // Replaces the material of every GeometryModel3D in the element's model group
                    // with a new solid color.
                    foreach (Model3D model in (uiElement.Model as Model3DGroup).Children)
                    {
                        if(model is GeometryModel3D)
                        {
                            (model as GeometryModel3D).Material = CreateColoredMaterial(color);
                        }
                    }
                }
            }
        }

        public void HighlitObject(List<Room> rooms)
        {
            // A List<Room> cannot be passed as List<MapObject>, so the rooms are copied into one.
            List<MapObject> x = new List<MapObject>(rooms.Count);
            foreach(Room r in rooms)
            {
                x.Add(r);
            }
            this.HighlitObject(x);
        }

        /// <summary>
        /// Repaints every registered room element with the OriginalColor stored in DictiUIObject.
        /// </summary>
        public void returnColors()
        {
            Color color;

            foreach (Visual3D v3 in plocha3D.Children)
            {
                foreach (ModelUIElement3D uiElement in ((ModelVisual3D)v3).Children)
                {
                    color = DictiUIObject[uiElement].OriginalColor;

                    foreach (Model3D model in (uiElement.Model as Model3DGroup).Children)
                    {
                        if (model is GeometryModel3D)
                        {
                            (model as GeometryModel3D).Material = CreateColoredMaterial(color);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces any previous route with one new visual built from all items in path, appended
        /// as the last viewport child.
        /// </summary>
        public void ColoredPath(List<MapItem> path)
        {
            RemovePath();

            Model3DGroup walles = new Model3DGroup();
            Color color = Colors.OrangeRed;

            for (int i = 0; i < path.Count; i++)
            {
                var item = path[i];
                // A stairway item draws a small tile plus, when the next item is one floor up or
                // down, a vertical bar half a floor tall: for Z = 1 going to Z = 2, the bar is
                // centred at getY(1) + 15.
                if(item.owner is Stairway)
                {
                    Utils.Graphics3DUtils01.CreateBoxColorsOrTextures(walles, new Point3D() { X = getX(item.X), Y = getY(item.Z) + 1.0 / 4, Z = getZ(item.Y) + 1 }, 2, 0, -1, color, color, color, color, color, color);
                    if (i + 1 < path.Count && path[i + 1].Z == item.Z + 1)
                    {
                        Utils.Graphics3DUtils01.CreateBoxColorsOrTextures(walles, new Point3D() { X = getX(item.X), Y = getY(item.Z) + floorHight / 2, Z = getZ(item.Y) }, 2, floorHight / 2, 0, color, color, color, color, color, color);
                    }
                    else if (i + 1 < path.Count && path[i + 1].Z == item.Z - 1)
                    {
                        Utils.Graphics3DUtils01.CreateBoxColorsOrTextures(walles, new Point3D() { X = getX(item.X), Y = getY(item.Z) - floorHight / 2, Z = getZ(item.Y) }, 2, floorHight / 2, 0, color, color, color, color, color, color);
                    }
                }
                else
                {
                    // Ordinary items draw a flat tile raised a quarter unit above the floor.
                    Utils.Graphics3DUtils01.CreateBoxColorsOrTextures(walles, new Point3D() { X = getX(item.X), Y = getY(item.Z) + 1.0 / 4, Z = getZ(item.Y) }, 2, 0, 2, color, color, color, color, color, color);
                }
            }

            plocha3D.Children.Add(Utils.Graphics3DUtils01.ToVisual3D(walles, ambientLight, rotateY, rotateX, rotateZ));
            this.IsPath = true;
        }

        public void RemovePath()
        {
            if (this.IsPath)
            {
                // Removes the last child, which is correct only if nothing was added after
                // ColoredPath.
                plocha3D.Children.RemoveAt(plocha3D.Children.Count - 1);
                this.IsPath = false;
            }
        }

        private Material CreateColoredMaterial(Color color)
        {
            // A new brush and material are created on each call.
            return new DiffuseMaterial(new SolidColorBrush(color));
        }

        private Color GetColorChodba()
        {
            return Colors.DarkGray;
        }
        /// <summary>
        /// Cycles through the three room colors: successive calls return LightBlue, Maroon, Navy,
        /// then LightBlue again.
        /// </summary>
        private Color GetColorMistnost()
        {
            if (colorMistnostNum >= colorsMistnost.Length)
            {
                colorMistnostNum = 0;
            }
            colorMistnostNum++;
            return colorsMistnost[colorMistnostNum - 1];
        }
    }

    /// <summary>
    /// Pairs a room's element with the MapObject it represents and the color it was first drawn
    /// with; both values are fixed at construction.
    /// </summary>
    class ObjectInfo
    {
        public Color OriginalColor { get; }
        public MapObject Owner { get; }

        public ObjectInfo(Color c, MapObject owner)
        {
            this.Owner = owner;
            this.OriginalColor = c;
        }
    }
}
