/*
 * Orbits a PerspectiveCamera around the scene origin at a set distance, using a horizontal and a
 * vertical angle in degrees. Button moves change the stored zoom and angles by fixed steps and
 * then place the camera through SetAngle. Mouse drags measure the offset from a point recorded at
 * Start and turn it into angle changes. The current zoom and angles start as NaN and take the
 * default values on the first button move.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media.Media3D;

namespace Utils
{
    public class Graphics3DCamera
    {
        #region Properties

        public PerspectiveCamera Camera { get; set; }
        public int DefZoom { get; set; }
        public int DefAngleHor { get; set; }
        public int DefAngleVer { get; set; }
        public int StepZoom { get; set; }
        public int StepAngle { get; set; }

        /// <summary>
        /// Because of the NaN checks, setting DefZoom and the default angles before the first call
        /// is enough to initialise the camera.
        /// </summary>
        public void MoveByButtons(EnumCameraMoveButtons cameraMoveButtons, int angleHor = 0, int angleVer = 0)
        {
            if (double.IsNaN(actualZoom)) actualZoom = DefZoom;
            if (double.IsNaN(actualAngleHor)) actualAngleHor = DefAngleHor;
            if (double.IsNaN(actualAngleVer)) actualAngleVer = DefAngleVer;

            switch (cameraMoveButtons)
            {
                // None puts the zoom and both angles back to their defaults.
                case EnumCameraMoveButtons.None:
                    actualZoom = DefZoom;
                    actualAngleHor = DefAngleHor;
                    actualAngleVer = DefAngleVer;
                    break;
                // Zoom is the distance from the origin, so ZoomIn lowers it by StepZoom and
                // ZoomOut raises it.
                case EnumCameraMoveButtons.ZoomIn:
                    actualZoom -= StepZoom;
                    break;
                case EnumCameraMoveButtons.ZoomOut:
                    actualZoom += StepZoom;
                    break;
                case EnumCameraMoveButtons.Left:
                    actualAngleHor += StepAngle;
                    break;
                case EnumCameraMoveButtons.Right:
                    actualAngleHor -= StepAngle;
                    break;
                case EnumCameraMoveButtons.Up:
                    // The step is taken only while the angle stays short of 90, where the camera
                    // would look straight along its up direction.
                    if (actualAngleVer + StepAngle < 90) actualAngleVer += StepAngle;
                    break;
                // Mirrors the Up bound at -90.
                case EnumCameraMoveButtons.Down:
                    if (actualAngleVer - StepAngle > -90) actualAngleVer -= StepAngle;
                    break;
            }

            SetAngle(actualZoom, actualAngleHor, actualAngleVer);
        }

        public int ScreenWidth { get; set; }
        public int ScreenHeight { get; set; }



        /// <summary>
        /// True only between Start and Stop; Move events outside a drag return at once.
        /// </summary>
        private bool cameraMove;
        private double cameraMousePosX;
        private double cameraMousePosY;
        public void MoveByMouse(EnumCameraMoveMouse cameraMoveMouse, Point mousePos, AxisAngleRotation3D textRot)
        {
            switch (cameraMoveMouse)
            {
                case EnumCameraMoveMouse.Start:
                    cameraMousePosX = mousePos.X;
                    cameraMousePosY = mousePos.Y;
                    cameraMove = true;
                    break;
                case EnumCameraMoveMouse.Move:
                    if (cameraMove == false) return;
                    // The pixels per degree grow with the screen size. A 1920 by 1080 area gives
                    // stepX = (int)(960/190) = 5 and stepY = (int)(540/80) = 6, so a 50 pixel drag
                    // to the right adds 10 degrees horizontally. Math.Max keeps each divisor at
                    // least 1 for small or zero sizes.
                    int stepX = Math.Max(1, (int)((ScreenWidth / 2f) / 190f));
                    int stepY = Math.Max(1, (int)((ScreenHeight / 2f) / 80f));
                    int moveX = (int)((mousePos.X - cameraMousePosX) / stepX);
                    int moveY = (int)((mousePos.Y - cameraMousePosY) / stepY);
                    // The offset is measured from the drag start and added to the stored angles,
                    // which this path does not change. Each Move therefore sets the view for the
                    // whole drag so far.
                    SetAngle(actualZoom, actualAngleHor + moveX, actualAngleVer + moveY, textRot);
                    break;
                case EnumCameraMoveMouse.Stop:
                    cameraMove = false;
                    break;
            }
        }

        #endregion

        #region Camera

        private double actualZoom = double.NaN;
        private double actualAngleHor = double.NaN;
        private double actualAngleVer = double.NaN;

        /// <summary>
        /// Places the camera on a sphere around the origin whose radius is taken from the
        /// actualZoom field, then points it back at the origin. For example, radius 10, angleVer 30
        /// and angleHor 0 give dPX 8.66 and dPY 5, so the position is (8.66, 5, 0) and the look
        /// direction is (-8.66, -5, 0). The vertical part goes to Y, and the horizontal plane uses
        /// X and Z.
        /// </summary>
        public void SetAngle(double zoom, double angleHor, double angleVer)
        {
            double dPX = actualZoom * Math.Cos(angleVer / 180 * Math.PI); //horizontals diferences in meters  
            double dPY = actualZoom * Math.Sin(angleVer / 180 * Math.PI); //vertikals diferences in meters

            double x = dPX * Math.Cos(angleHor / 180 * Math.PI);
            double y = dPX * Math.Sin(angleHor / 180 * Math.PI); 

            Camera.Position = new Point3D(x, dPY, y);
            Camera.LookDirection = new Vector3D(-x, -dPY, -y);
        }

        public void SetAngle(double zoom, double angleHor, double angleVer, AxisAngleRotation3D textRot)
        {
            SetAngle(zoom, angleHor, angleVer);
            // Turns the text rotation against the horizontal angle with a 90 degree offset, so
            // angleHor 30 gives 60.
            textRot.Angle = -angleHor + 90;
        }

        #endregion

        #region Buttons

        public enum EnumCameraMoveButtons
        {
            None,
            Left,
            Right,
            Up,
            Down,
            ZoomIn,
            ZoomOut
        }

        public enum EnumCameraMoveMouse
        {
            None,
            Start,
            Move,
            Stop
        }

        #endregion
    }
}
