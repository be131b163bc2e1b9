/*
 * Draws a ring chart of consecutive slices on ChartCanvas, plus a triangular marker outside the
 * ring. Each value in Slices is clamped to 0..1 and becomes that fraction of 360 degrees, and the
 * slices are laid end to end clockwise from the top without being rescaled against each other.
 * DrawChart clears the canvas and rebuilds every shape. It runs on Loaded, whenever Slices is
 * replaced or changes in place, and whenever BackupMaxSizeRatio changes. The string properties
 * only hold values and trigger no redraw.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Shapes;
using Path = Microsoft.UI.Xaml.Shapes.Path;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Windows.UI;

namespace CyraTra.App.Controls
{
    public sealed partial class DonutChart : UserControl
    {
        public ObservableCollection<double> Slices
        {
            get => (ObservableCollection<double>)GetValue(SlicesProperty);
            set => SetValue(SlicesProperty, value);
        }
        public string BackupDate
        {
            get => (string)GetValue(BackupDateProperty);
            set => SetValue(BackupDateProperty, value);
        }
        public string DiskSize
        {
            get => (string)GetValue(DiskSizeProperty);
            set => SetValue(DiskSizeProperty, value);
        }
        public string DiskSizeUnit
        {
            get => (string)GetValue(DiskSizeUnitProperty);
            set => SetValue(DiskSizeUnitProperty, value);
        }
        public string UsedSize
        {
            get => (string)GetValue(UsedSizeProperty);
            set => SetValue(UsedSizeProperty, value);
        }
        public string UsedSizeUnit
        {
            get => (string)GetValue(UsedSizeUnitProperty);
            set => SetValue(UsedSizeUnitProperty, value);
        }
        public string UsedSizePercent
        {
            get => (string)GetValue(UsedSizePercentProperty);
            set => SetValue(UsedSizePercentProperty, value);
        }
        public double BackupMaxSizeRatio
        {
            get => (double)GetValue(BackupMaxSizeRatioProperty);
            set => SetValue(BackupMaxSizeRatioProperty, value);
        }

        /// <summary>
        /// Slice fill colors, chosen by slice position; every entry is opaque except index 6, whose
        /// alpha is 26.
        /// </summary>
        private readonly List<Color> Colors = new List<Color>
        {
            Color.FromArgb(255, 35, 118, 255),
            Color.FromArgb(255, 234, 54, 47),
            Color.FromArgb(255, 78, 179, 77),
            Color.FromArgb(255, 247, 155, 47),
            Color.FromArgb(255, 162, 68, 242),
            Color.FromArgb(255, 255, 64, 214),
            Color.FromArgb(26, 127, 127, 127),
            Color.FromArgb(255, 187, 187, 187),
        };

        /// <summary>
        /// One length used three ways: it insets the inner radius, it places the pointer at twice
        /// its value beyond the outer radius, and it sets the triangle's size.
        /// </summary>
        private readonly double _TriangleOffset = 7;
        public DonutChart()
        {
            this.InitializeComponent();

            this.Loaded += DonutChart_Loaded;
        }

        private void DonutChart_Loaded(object sender, RoutedEventArgs e)
        {
            DrawChart();
        }

        private void DrawChart()
        {
            // Every shape is rebuilt from scratch, so clearing first keeps repeated redraws from
            // stacking old slices and pointers.
            ChartCanvas.Children.Clear();

            // The center comes from the canvas's set Width and Height, not its measured size.
            double cw = ChartCanvas.Width;
            double ch = ChartCanvas.Height;
            var center = new Windows.Foundation.Point(cw / 2, ch / 2);

            double outerR = 150;
            double innerR = 108;
            double gapDeg = 1;

            // Screen y grows downward, so -90 degrees points straight up and increasing angles run
            // clockwise.
            double start = -90;

            for (int i = 0; i < Slices.Count; i++)
            {
                var ratio = NormalizeRatio(Slices[i]);
                double sweepDeg = ratio * 360.0;

                // Each slice loses one degree of sweep and starts half a degree late, which leaves
                // half a degree of gap on each side; for a ratio of 0.25, sweepDeg 90 gives an arc
                // from -89.5 to -0.5. Math.Max keeps a zero ratio at zero sweep instead of going
                // negative.
                double actualSweep = Math.Max(0, sweepDeg - gapDeg);

                // Colors repeat after eight slices. The inner radius grows by the
                // offset, so the ring runs from 115 to 150.
                var path = CreateDonutSlice(center, outerR, innerR + _TriangleOffset, start + gapDeg / 2, actualSweep, Colors[i % Colors.Count]);
                ChartCanvas.Children.Add(path);

                // Advancing by the full sweep, gap included, makes the next slice begin where this
                // one's share ends, for example at 0 degrees after a 0.25 slice.
                start += sweepDeg;
            }
            var sliceSizeRatio = NormalizeRatio(BackupMaxSizeRatio);
            double sweepSize = sliceSizeRatio * 360.0;

            start = -90;
            start += sweepSize;
            // The pointer uses the same start at the top; a ratio of 0.5 puts it at 90 degrees,
            // the bottom, on a radius of 164.
            AddTrianglePointer(ChartCanvas, center, outerR + _TriangleOffset * 2, start, BackupSizeLimitsColor.Color);
        }

        /// <summary>
        /// Builds one closed band: an outer arc clockwise, a straight edge inward, an inner arc
        /// back counterclockwise, then a straight edge outward.
        /// </summary>
        private Path CreateDonutSlice(Windows.Foundation.Point center, double outerR, double innerR, double startDeg, double sweepDeg, Color color)
        {
            // Converts a radius and an angle in degrees to a canvas point around center.
            Windows.Foundation.Point Polar(double s, double deg)
            {
                double rad = (deg) * Math.PI / 180.0;
                return new Windows.Foundation.Point(center.X + s * Math.Cos(rad), center.Y + s * Math.Sin(rad));
            }

            // Both arcs share this flag because they span the same angle; without it, a sweep over
            // 180 degrees would be drawn the short way round.
            bool large = sweepDeg > 180.0;

            var p1 = Polar(outerR, startDeg);
            var p2 = Polar(outerR, startDeg + sweepDeg);
            var p3 = Polar(innerR, startDeg);
            var p4 = Polar(innerR, startDeg + sweepDeg);

            var figure = new PathFigure
            {
                StartPoint = p1,
                IsClosed = true,
                IsFilled = true
            };

            figure.Segments.Add(new ArcSegment
            {
                Point = p2,
                Size = new Windows.Foundation.Size(outerR, outerR),
                IsLargeArc = large,
                SweepDirection = SweepDirection.Clockwise
            });
            // The inner points are visited end first so that the inner arc runs back to the start
            // angle and the outline encloses the band.
            figure.Segments.Add(new LineSegment { Point = p4 });
            figure.Segments.Add(new ArcSegment
            {
                Point = p3,
                Size = new Windows.Foundation.Size(innerR, innerR),
                IsLargeArc = large,
                SweepDirection = SweepDirection.Counterclockwise
            });
            figure.Segments.Add(new LineSegment { Point = p1 });

            var geom = new PathGeometry();
            geom.Figures.Add(figure);

            var path = new Path
            {
                Data = geom,
                Fill = new SolidColorBrush(color),
                Stroke = null
            };

            return path;
        }

        /// <summary>
        /// Adds a filled triangle on a circle of the given radius at the given angle, with its tip
        /// turned toward center.
        /// </summary>
        public void AddTrianglePointer(Canvas canvas, Windows.Foundation.Point center, double radius, double angleDegrees, Color color)
        {
            // Draws nothing for a missing canvas or any non-finite input, such as a center
            // computed from a canvas whose size was never set.
            if (canvas == null ||
                double.IsNaN(center.X) || double.IsInfinity(center.X) ||
                double.IsNaN(center.Y) || double.IsInfinity(center.Y) ||
                double.IsNaN(radius) || double.IsInfinity(radius) ||
                double.IsNaN(angleDegrees) || double.IsInfinity(angleDegrees))
            {
                return;
            }

            Polygon arrow = new Polygon();
            // The tip sits 14 above the local origin and the base 7 below it, so the triangle is
            // 21 tall and 14 wide.
            arrow.Points.Add(new Windows.Foundation.Point(0, -_TriangleOffset*2));
            arrow.Points.Add(new Windows.Foundation.Point(-1 * _TriangleOffset, _TriangleOffset));
            arrow.Points.Add(new Windows.Foundation.Point(_TriangleOffset, _TriangleOffset));
            arrow.Fill = new SolidColorBrush(color);


            double angleRadians = angleDegrees * (Math.PI / 180);

            double x = center.X + radius * Math.Cos(angleRadians);
            double y = center.Y + radius * Math.Sin(angleRadians);

            // These calls put the polygon's local origin on the circle point, and the rotation
            // below pivots about that origin.
            Canvas.SetLeft(arrow, x);
            Canvas.SetTop(arrow, y);

            // Rotating by the angle minus 90 turns the upward tip toward the center; at -90
            // degrees it rotates by 180 and points down. With a radius of 164, the tip reaches
            // 150, the outer edge of the ring.
            arrow.RenderTransform = new RotateTransform
            {
                Angle = angleDegrees - 90
            };

            canvas.Children.Add(arrow);
        }

        /// <summary>
        /// Maps any input into 0..1: NaN, infinities and negatives become 0, and values above 1
        /// become 1, so 1.3 gives 1.
        /// </summary>
        private static double NormalizeRatio(double ratio)
        {
            if (double.IsNaN(ratio) || double.IsInfinity(ratio))
                return 0;

            if (ratio < 0)
                return 0;

            if (ratio > 1)
                return 1;

            return ratio;
        }

        /// <summary>
        /// Redraws after additions, removals or replacements inside the current Slices collection.
        /// </summary>
        private void SlicesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            DrawChart();
        }

        private static void Slices_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctl = (DonutChart)d;

            // Detaching from the old collection stops a discarded collection from still redrawing
            // this control.
            if (e.OldValue is ObservableCollection<double> oldColl)
                oldColl.CollectionChanged -= ctl.SlicesCollectionChanged;

            if (e.NewValue is ObservableCollection<double> newColl)
                newColl.CollectionChanged += ctl.SlicesCollectionChanged;

            ctl.DrawChart();
        }

        private static void BackupMaxSizeRatio_Changed(
         DependencyObject d,
         DependencyPropertyChangedEventArgs e)
        {
            // Any change of the pointer ratio triggers a full redraw, slices included.
            var ctl = (DonutChart)d;
            ctl.DrawChart();
        }

        /// <summary>
        /// Slices_Changed runs only when the whole collection is replaced, and it then hooks
        /// CollectionChanged so that later in-place edits also redraw.
        /// </summary>
        public static readonly DependencyProperty SlicesProperty =
            DependencyProperty.Register(nameof(Slices), typeof(ObservableCollection<double>), typeof(DonutChart),
                new PropertyMetadata(new ObservableCollection<double>(), Slices_Changed));

        /// <summary>
        /// The text properties have no change callback, so setting them never calls DrawChart.
        /// </summary>
        public static readonly DependencyProperty BackupDateProperty =
            DependencyProperty.Register(nameof(BackupDate), typeof(string), typeof(DonutChart), new PropertyMetadata(null));

        public static readonly DependencyProperty DiskSizeProperty =
            DependencyProperty.Register(nameof(DiskSize), typeof(string), typeof(DonutChart), new PropertyMetadata(null));

        public static readonly DependencyProperty DiskSizeUnitProperty =
            DependencyProperty.Register(nameof(DiskSizeUnit), typeof(string), typeof(DonutChart), new PropertyMetadata(null));

        public static readonly DependencyProperty UsedSizeProperty =
            DependencyProperty.Register(nameof(UsedSize), typeof(string), typeof(DonutChart), new PropertyMetadata(null));

        public static readonly DependencyProperty UsedSizeUnitProperty =
            DependencyProperty.Register(nameof(UsedSizeUnit), typeof(string), typeof(DonutChart), new PropertyMetadata(null));

        public static readonly DependencyProperty UsedSizePercentProperty =
            DependencyProperty.Register(nameof(UsedSizePercent), typeof(string), typeof(DonutChart), new PropertyMetadata(null));

        public static readonly DependencyProperty BackupMaxSizeRatioProperty =
            DependencyProperty.Register(nameof(BackupMaxSizeRatio), typeof(double), typeof(DonutChart),
                new PropertyMetadata(0d, BackupMaxSizeRatio_Changed));

        /// <summary>
        /// One static brush is shared by all instances; only its Color is read, to build each
        /// pointer's own brush.
        /// </summary>
        static readonly SolidColorBrush BackupSizeLimitsColor = new SolidColorBrush(Windows.UI.Color.FromArgb(255, 85, 100, 218));
    }
}
