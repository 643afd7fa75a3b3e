/*
 * Builds WPF 3D geometry and appends each shape as a GeometryModel3D to a caller's Model3DGroup.
 * It builds triangles, quads, boxes, a sphere and a hollow cylinder, and it wraps such groups in a
 * ModelVisual3D with an optional light and transforms. The box builders compute eight corners and
 * call CreateRect once per face. CreateCylinder calls CreateTriangleFace for its rings and inner
 * wall and builds its own mesh for the outer wall. GetPositionA and GetPosition supply the circle
 * and sphere points. The rect, box and ball builders create a group when given null and return it,
 * while CreateTriangleFace and CreateCylinder need a non-null group.
 */
using System;
using System.Windows.Media.Media3D;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Utils
{
    public class Graphics3DUtils01
    {
        /// <summary>
        /// Replaces any existing Transform on the visual with a new group that holds the transforms
        /// in argument order. A Transform3DGroup applies its children first to last, so passing
        /// (scale, translate) scales about the origin before moving. With no arguments the group is
        /// empty and acts as identity.
        /// </summary>
        public static void AddTransforms(ModelVisual3D modelVisual3D, params Transform3D[] transforms)
        {
            Transform3DGroup tg = new Transform3DGroup();

            foreach (Transform3D tt in transforms)
                tg.Children.Add(tt);

            modelVisual3D.Transform = tg;
        }

        /// <summary>
        /// Groups transforms the same way as AddTransforms but returns the group for the caller to
        /// assign.
        /// </summary>
        public static Transform3DGroup CreateTransform3DGroup(params Transform3D[] transforms)
        {
            Transform3DGroup tg = new Transform3DGroup();

            foreach (Transform3D tt in transforms)
                tg.Children.Add(tt);
            return tg;
        }

        /// <summary>
        /// Retourne un MovielVisual3D à partir de Model3DGroup
        /// </summary>
        /// <param name="model3DGroup"></param>
        /// <param name="lignt"></param>
        /// <returns></returns>
        public static ModelVisual3D ToVisual3D( Model3DGroup model3DGroup, Light lignt, params Transform3D[] transforms)
        {
            // The light goes inside the caller's group, which is mutated, so the group's Transform
            // applies to it as well as to the geometry. Calling twice with the same group adds the
            // light twice.
            if (lignt != null)
                model3DGroup.Children.Add(lignt);

            ModelVisual3D visual3D = new ModelVisual3D()
            {
                Content = model3DGroup,

            };
            // transforms is null only when a caller passes null explicitly, and an empty array
            // yields an empty group, which is identity. A single transform is assigned directly
            // and several are wrapped in order. The transform is set on the model group, not the
            // visual, so it overwrites any Transform the group already had.
            if (transforms != null)
            {
                if (transforms.Length == 1)
                    model3DGroup.Transform = transforms[0];
                else
                {
                    Transform3DGroup transform3DGroup = new Transform3DGroup();
                    foreach (Transform3D t in transforms)
                        transform3DGroup.Children.Add(t);
                    model3DGroup.Transform = transform3DGroup;
                }
            }

            return visual3D;
        }


        /// <summary>
        /// Retourne un MovielVisual3D à partir de Model3DGroup
        /// </summary>
        /// <param name="model3DGroup"></param>
        /// <param name="lignt"></param>
        /// <returns></returns>
        public static ModelVisual3D ToVisual3D(Model3DGroup model3DGroup, ModelUIElement3D uiElement3D, Light lignt, params Transform3D[] transforms)
        {
            if (lignt != null)
                model3DGroup.Children.Add(lignt);

            // Unlike the overload above, this one does not set the group as Content. It hosts the
            // group through a ModelUIElement3D child, the element type that can receive input
            // events.
            ModelVisual3D visual3D = new ModelVisual3D();

            if (transforms != null)
            {
                if (transforms.Length == 1)
                    model3DGroup.Transform = transforms[0];
                else
                {
                    Transform3DGroup transform3DGroup = new Transform3DGroup();
                    foreach (Transform3D t in transforms)
                        transform3DGroup.Children.Add(t);
                    model3DGroup.Transform = transform3DGroup;
                }
            }

            // A supplied element is reused and its Model is replaced by this group; otherwise a
            // fresh element is created. Either way the visual ends up with exactly one child.
            if (uiElement3D != null)
            {
                uiElement3D.Model = model3DGroup;
                visual3D.Children.Add(uiElement3D);
            }
            else
                visual3D.Children.Add(
                    new ModelUIElement3D()
                    {
                        Model = model3DGroup
                    }
                );
            return visual3D;
        }

        /// <summary>
        /// Appends one solid-coloured triangle and has no fallback for a null group. WPF shows the
        /// front of a triangle from the side where p0, p1 and p2 run counter-clockwise.
        /// </summary>
        public static void CreateTriangleFace(Model3DGroup model3DGroup, Point3D p0, Point3D p1, Point3D p2, Color color, bool bothSides = false)
        {

            MeshGeometry3D triangleMesh = new MeshGeometry3D();
            triangleMesh.Positions.Add(p0);
            triangleMesh.Positions.Add(p1);
            triangleMesh.Positions.Add(p2);
            triangleMesh.TriangleIndices.Add(0);
            triangleMesh.TriangleIndices.Add(1);
            triangleMesh.TriangleIndices.Add(2);

            // The extra triangle (0, 2, 1) reverses the winding over the first three positions, so
            // the face is also drawn from behind.
            if (bothSides)
            {
                triangleMesh.Positions.Add(p0);
                triangleMesh.Positions.Add(p1);
                triangleMesh.Positions.Add(p2);
                triangleMesh.TriangleIndices.Add(0);
                triangleMesh.TriangleIndices.Add(2);
                triangleMesh.TriangleIndices.Add(1);
            }

            model3DGroup.Children.Add(new GeometryModel3D(triangleMesh, new DiffuseMaterial(
                    new SolidColorBrush()
                    {
                        Color = color

                    })));

        }


        /// <summary>
        /// The four corners must go in order around the edge, because the quad is split into the
        /// fan triangles (0,1,2) and (0,2,3); out-of-order corners give two crossed triangles. The
        /// method returns the group and creates one if none is passed.
        /// </summary>
        public static Model3DGroup CreateRect(Model3DGroup model3DGroup, Point3D p0, Point3D p1, Point3D p2, Point3D p4, Color color, string textFileName)
        {

            MeshGeometry3D meshFace = new MeshGeometry3D();
            meshFace.Positions.Add(p0);
            meshFace.Positions.Add(p1);
            meshFace.Positions.Add(p2);

            meshFace.Positions.Add(p4);

            meshFace.TriangleIndices.Add(0);
            meshFace.TriangleIndices.Add(1);
            meshFace.TriangleIndices.Add(2);

            meshFace.TriangleIndices.Add(0);
            meshFace.TriangleIndices.Add(2);
            meshFace.TriangleIndices.Add(3);

            GeometryModel3D model3D = null;
            // When a texture path is given, color is ignored. The coordinates map p0 to the
            // image's top-right, p1 to top-left, p2 to bottom-left and p4 to bottom-right, since
            // texture Y grows downward.
            if (textFileName != null)
            {
                meshFace.TextureCoordinates.Add(new Point(1, 0));
                meshFace.TextureCoordinates.Add(new Point(0, 0));
                meshFace.TextureCoordinates.Add(new Point(0, 1));
                meshFace.TextureCoordinates.Add(new Point(1, 1));

                // The path is wrapped as a UriKind.Relative URI, so an absolute path string makes
                // the Uri constructor throw.
                DiffuseMaterial materialA = new DiffuseMaterial(
                   new ImageBrush()
                   {
                    ImageSource = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(textFileName, UriKind.Relative))
                   }
                );

                model3D = new GeometryModel3D(meshFace, materialA);                
            }
            else
            {              
                DiffuseMaterial mat = new DiffuseMaterial(
                    new SolidColorBrush(color)
                );
                model3D = new GeometryModel3D(meshFace, mat);
            }

            if (model3DGroup == null)
                model3DGroup = new Model3DGroup();
            model3DGroup.Children.Add(model3D);

            return model3DGroup;

        }

        /// <summary>
        /// sizeX, sizeY and sizeZ are half-extents: center (0,0,0) with sizeX 1 spans X from -1 to
        /// 1. Each face argument is null to omit the face, a Color for a solid face, or a string
        /// image path. Any other type makes the (string) cast throw InvalidCastException.
        /// </summary>
        public static Model3DGroup CreateBoxColorsOrTextures(Model3DGroup model3DGroup, Point3D center, double sizeX, double sizeY, double sizeZ, object top, object right, object left, object front, object back, object bottom)
        {
            if (model3DGroup == null)
                model3DGroup = new Model3DGroup();
           
            // Corner names follow a bit pattern: in Pn, bit 0 means +X, bit 1 means +Y and bit 2
            // means +Z. So P0 is (-,-,-), P3 is (+,+,-), P5 is (+,-,+) and P7 is (+,+,+).
            var P0 = new Point3D(-sizeX + center.X, -sizeY + center.Y, -sizeZ + center.Z);
            var P1 = new Point3D( sizeX + center.X, -sizeY + center.Y, -sizeZ + center.Z);
            var P2 = new Point3D(-sizeX + center.X,  sizeY + center.Y, -sizeZ + center.Z);
            var P3 = new Point3D( sizeX + center.X,  sizeY + center.Y, -sizeZ + center.Z);

            var P4 = new Point3D(-sizeX + center.X, -sizeY + center.Y,  sizeZ + center.Z);
            var P5 = new Point3D( sizeX + center.X, -sizeY + center.Y,  sizeZ + center.Z);
            var P6 = new Point3D(-sizeX + center.X,  sizeY + center.Y,  sizeZ + center.Z);
            var P7 = new Point3D( sizeX + center.X,  sizeY + center.Y,  sizeZ + center.Z);

            // Top is the +Y face (P3, P2, P6, P7), left is -X, right +X, front +Z, bottom -Y and
            // back -Z. Each corner list goes round its face, so CreateRect's fan covers the whole
            // face.
            if (top != null)
            {
                // CreateRect ignores the colour when a path is given, so Colors.Black has no
                // effect on textured faces.
                if (top is Color)
                    CreateRect(model3DGroup, P3, P2, P6, P7, (Color)top, null);
                else
                    CreateRect(model3DGroup, P3, P2, P6, P7, Colors.Black, (string)top);
            }
            if (left != null)
            {
                if (left is Color)
                    CreateRect(model3DGroup, P6, P2, P0, P4, (Color)left, null);
                else
                    CreateRect(model3DGroup, P6, P2, P0, P4, Colors.Black, (string)left);
            }
            if (right != null)
            {
                if (right is Color)
                    CreateRect(model3DGroup, P3, P7, P5, P1, (Color)right, null);
                else
                    CreateRect(model3DGroup, P3, P7, P5, P1, Colors.Black, (string)right);
            }
            if (front != null)
            {
                if (front is Color)
                    CreateRect(model3DGroup, P7, P6, P4, P5, (Color)front, null);
                else
                    CreateRect(model3DGroup, P7, P6, P4, P5, Colors.Black, (string)front);
            }
            if (bottom != null)
            {
                if (bottom is Color)
                    CreateRect(model3DGroup, P0, P1, P5, P4, (Color)bottom, null);
                else
                    CreateRect(model3DGroup, P0, P1, P5, P4, Colors.Black, (string)bottom);
            }
            if (back != null)
            {
                if (back is Color)
                    CreateRect(model3DGroup, P2, P3, P1, P0, (Color)back, null);
                else
                    CreateRect(model3DGroup, P2, P3, P1, P0, Colors.Black, (string)back);
            }
             return model3DGroup;
        }

        /// <summary>
        /// Builds a sphere as one mesh: a latitude/longitude grid of (nbp + 1) × (nbp + 1) = 101 ×
        /// 101 vertices with a solid colour. It returns the group and creates one if null is
        /// passed.
        /// </summary>
        public static Model3DGroup CreateBall(Model3DGroup model3DGroup, Point3D position, int tDiv, int pDiv, double radius, Color color)
        {


            if (model3DGroup == null)
                model3DGroup = new Model3DGroup();


            double dTheta = 2 * Math.PI / 50;
            double dPhi = Math.PI / 50;

            MeshGeometry3D meshSphere = new MeshGeometry3D();

            const double nbp = 100;

            GeometryModel3D model3DGeometrySphere = null;
            for (int phiStep = 0; phiStep <= nbp; phiStep++)
            {
                double phi = phiStep * dPhi;
                for (int thetaStep = 0; thetaStep <= nbp; thetaStep++)
                {
                    double theta = thetaStep * dTheta;
                    Point3D point = GetPosition(theta, phi, radius);
                    point.X += position.X;
                    // Adding radius to Y raises the centre by one radius, so with Y as the pole
                    // axis the lowest point sits at position.Y.
                    point.Y += position.Y + radius;
                    point.Z -= position.Z;


                    meshSphere.Positions.Add(point);

                    // Each normal is the unit-radius point at the same angles, which is the
                    // outward direction of a sphere and gives smooth shading.
                    meshSphere.Normals.Add(
                        (Vector3D)GetPosition(theta, phi, 1));

                    meshSphere.TextureCoordinates.Add(
                        new Point(theta / (2 * Math.PI), phi / Math.PI));
                }
            }


            // Vertices are stored row by row with nbp + 1 per row, so vertex (i, j) sits at i *
            // 101 + j. Each cell splits into two triangles: for i = 0, j = 0 these are (0, 101, 1)
            // and (1, 101, 102).
            for (int i = 0; i < nbp; i++)
                for (int j = 0; j < nbp; j++)
                {
                    int ix1 = j;
                    int ix2 = j + 1;
                    int ix3 = i * (((int)nbp) + 1);
                    int ix4 = (i + 1) * (((int)nbp) + 1);

                    meshSphere.TriangleIndices.Add(ix1 + ix3);
                    meshSphere.TriangleIndices.Add(ix1 + ix4);
                    meshSphere.TriangleIndices.Add(ix2 + ix3);

                    meshSphere.TriangleIndices.Add(ix2 + ix3);
                    meshSphere.TriangleIndices.Add(ix1 + ix4);
                    meshSphere.TriangleIndices.Add(ix2 + ix4);
                }


            model3DGeometrySphere = new GeometryModel3D(meshSphere, new DiffuseMaterial(
               new SolidColorBrush(color)
             ));

            model3DGroup.Children.Add(model3DGeometrySphere);

            return model3DGroup;
        }

        /// <summary>
        /// Builds a hollow tube centred on center, with n points per circle; the first and last
        /// points coincide at 0° and 360°. Nothing is added when n &lt; 2 or the radii are equal.
        /// Radii given in either order are swapped so that rin is the smaller one.
        /// </summary>
        public static void CreateCylinder(Model3DGroup model3DGroup, Point3D center, double rin, double rout,
                                          double height, int n, Color color, string filePathName)
        {

            if (n < 2 || (rin == rout))
                return;

            double temp = rin;
            if (rin > rout)
            {
                rin = rout;
                rout = temp;
            }


            double tempHeight = height / 2;

            Point3D[,] points = new Point3D[n, 4];
            for (int i = 0; i < n; i++)
            {
                // The angle i * 360 / (n - 1) is integer arithmetic and is truncated before it
                // becomes a double: n = 5 gives 0, 90, 180, 270 and 360. For each angle the four
                // points are outer top, outer bottom, inner bottom and inner top.
                points[i, 0] = GetPositionA(rout, i * 360 / (n - 1), tempHeight);
                points[i, 1] = GetPositionA(rout, i * 360 / (n - 1), -tempHeight);
                points[i, 2] = GetPositionA(rin, i * 360 / (n - 1), -tempHeight);
                points[i, 3] = GetPositionA(rin, i * 360 / (n - 1), +tempHeight);
            }

            // Points are built around the origin and then shifted by center, so the tube's axis
            // runs along Y through center, from center.Y - height/2 to center.Y + height/2.
            for (int i = 0; i < n; i++)
                for (int j = 0; j < 4; j++)
                    points[i, j] += (Vector3D)center;

            MeshGeometry3D meshCyclinder = new MeshGeometry3D();

            int index = 0;

            Point3D[] ps = new Point3D[8];
            for (int i = 0; i < n - 1; i++)
            {
                ps[0] = points[i, 0];
                ps[1] = points[i, 1];
                ps[2] = points[i, 2];
                ps[3] = points[i, 3];

                ps[4] = points[i + 1, 0];
                ps[5] = points[i + 1, 1];
                ps[6] = points[i + 1, 2];
                ps[7] = points[i + 1, 3];

                // The top ring, bottom ring and inner wall are added as separate solid-coloured
                // triangles, each its own GeometryModel3D. Only the outer wall goes into the
                // shared mesh below, which can carry the texture.
                CreateTriangleFace(model3DGroup, ps[0], ps[4], ps[3], color);
                CreateTriangleFace(model3DGroup, ps[4], ps[7], ps[3], color);

                CreateTriangleFace(model3DGroup, ps[1], ps[2], ps[5], color);
                CreateTriangleFace(model3DGroup, ps[5], ps[2], ps[6], color);


                CreateTriangleFace(model3DGroup, ps[2], ps[7], ps[6], color);
                CreateTriangleFace(model3DGroup, ps[2], ps[3], ps[7], color);

                // Each segment adds four outer-wall vertices and index advances by 4. The
                // triangles (index, index+1, index+2) and (index+1, index+3, index+2) therefore
                // stay within this segment.
                meshCyclinder.Positions.Add(ps[0]);
                meshCyclinder.Positions.Add(ps[1]);
                meshCyclinder.Positions.Add(ps[4]);
                meshCyclinder.Positions.Add(ps[5]);

                meshCyclinder.TriangleIndices.Add(index);
                meshCyclinder.TriangleIndices.Add(index + 1);
                meshCyclinder.TriangleIndices.Add(index + 2);

                meshCyclinder.TriangleIndices.Add(index + 1);
                meshCyclinder.TriangleIndices.Add(index + 3);
                meshCyclinder.TriangleIndices.Add(index + 2);

                // U advances by 1/(n-1) per segment over the n-1 segments, so the texture spans
                // the whole wall.
                meshCyclinder.TextureCoordinates.Add(new Point((double)i / (n - 1), 0));
                meshCyclinder.TextureCoordinates.Add(new Point((double)i / (n - 1), 1));
                meshCyclinder.TextureCoordinates.Add(new Point((double)i / (n - 1) + (1.0 / (n - 1)), 0));
                meshCyclinder.TextureCoordinates.Add(new Point((double)i / (n - 1) + (1.0 / (n - 1)), 1));



                index += 4;
            }

            Material material = null;

            // A null, empty or whitespace path selects the solid colour. Otherwise the image is
            // loaded through a relative URI and applied to the outer wall only.
            if (String.IsNullOrWhiteSpace(filePathName))
                material = new DiffuseMaterial(
                                new SolidColorBrush() { Color = color }
                            );
            else
                material = new DiffuseMaterial(
                              new ImageBrush() { ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(filePathName, UriKind.Relative)) }
                          );

            GeometryModel3D model3D = new GeometryModel3D(meshCyclinder, material);

            model3DGroup.Children.Add(model3D);
        }

        /// <summary>
        /// Returns a point on a circle in the XZ plane at height y, with theta in degrees. Z is
        /// negated, so theta = 90 gives (0, y, -radius) and a growing theta turns from +X toward
        /// -Z.
        /// </summary>
        public static Point3D GetPositionA(double radius, double theta, double y)
        {
            Point3D pos = new Point3D();

            double SinTheta = Math.Sin(theta * Math.PI / 180.0);
            double CosTheta = Math.Cos(theta * Math.PI / 180.0);
            pos.X = radius * CosTheta;
            pos.Y = y;
            pos.Z = -radius * SinTheta;
            return pos;
        }

        /// <summary>
        /// Converts spherical to Cartesian coordinates with Y as the polar axis and angles in
        /// radians. phi is measured from +Y and theta runs around it from +Z toward +X. For
        /// example, phi = 0 gives (0, radius, 0) and theta = 0, phi = π/2 gives (0, 0, radius).
        /// </summary>
        public static Point3D GetPosition(double theta, double phi, double radius)
        {

            double x = radius * Math.Sin(theta) * Math.Sin(phi);
            double y = radius * Math.Cos(phi);
            double z = radius * Math.Cos(theta) * Math.Sin(phi);


            return new Point3D(x, y, z);
        }


        /// <summary>
        /// Computes the same eight corners as CreateBoxColorsOrTextures but adds only the front
        /// (+Z) face, painted with the text. The other five faces are not created.
        /// </summary>
        public static Model3DGroup CreateBoxWhitText(string text, Model3DGroup model3DGroup, Point3D center, double sizeX, double sizeY, double sizeZ)
        {
            if (model3DGroup == null)
                model3DGroup = new Model3DGroup();

            var P0 = new Point3D(-sizeX + center.X, -sizeY + center.Y, -sizeZ + center.Z);
            var P1 = new Point3D(sizeX + center.X, -sizeY + center.Y, -sizeZ + center.Z);
            var P2 = new Point3D(-sizeX + center.X, sizeY + center.Y, -sizeZ + center.Z);
            var P3 = new Point3D(sizeX + center.X, sizeY + center.Y, -sizeZ + center.Z);

            var P4 = new Point3D(-sizeX + center.X, -sizeY + center.Y, sizeZ + center.Z);
            var P5 = new Point3D(sizeX + center.X, -sizeY + center.Y, sizeZ + center.Z);
            var P6 = new Point3D(-sizeX + center.X, sizeY + center.Y, sizeZ + center.Z);
            var P7 = new Point3D(sizeX + center.X, sizeY + center.Y, sizeZ + center.Z);

            TextBlock textBlock = new TextBlock(new Run(text));
            textBlock.Foreground = new SolidColorBrush(Colors.Black);
            textBlock.FontFamily = new FontFamily("Arial");

            DiffuseMaterial mat = new DiffuseMaterial();
            // The VisualBrush stretches the TextBlock's rendered text over the face through the
            // texture coordinates set by the material overload of CreateRect.
            mat.Brush = new VisualBrush(textBlock);

            CreateRect(model3DGroup, P7, P6, P4, P5, mat);

            return model3DGroup;
        }

        /// <summary>
        /// Uses the same fan split and texture coordinates as the colour/path overload, but takes
        /// the given material as it is, so any brush can be mapped onto the quad.
        /// </summary>
        public static Model3DGroup CreateRect(Model3DGroup model3DGroup, Point3D p0, Point3D p1, Point3D p2, Point3D p4, DiffuseMaterial mat)
        {

            MeshGeometry3D meshFace = new MeshGeometry3D()
            {
                Positions = { p0, p1, p2, p4 },
                TriangleIndices = { 0, 1, 2, 0, 2, 3 }
            };

            meshFace.TextureCoordinates.Add(new Point(1, 0));
            meshFace.TextureCoordinates.Add(new Point(0, 0));
            meshFace.TextureCoordinates.Add(new Point(0, 1));
            meshFace.TextureCoordinates.Add(new Point(1, 1));

            GeometryModel3D model3D = new GeometryModel3D(meshFace, mat);

            if (model3DGroup == null)
                model3DGroup = new Model3DGroup();
            model3DGroup.Children.Add(model3D);

            return model3DGroup;
        }
    }
}
