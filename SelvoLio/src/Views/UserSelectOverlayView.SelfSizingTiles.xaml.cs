using SelvoLio.Behaviors;
using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Converters;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Media;
using Plugin.Maui.Biometric;
using System.Diagnostics;
using Switch = Microsoft.Maui.Controls.Switch;

namespace SelvoLio.Views
{
    public partial class UserSelectOverlayView : ContentView
    {
        /// <summary>
        /// One computed grid: tile size in device-independent units plus the column and row counts.
        /// </summary>
        private sealed record SeatLayout(double TileWidth, double TileHeight, int Columns, int Rows);

        /// <summary>
        /// Null until the first computed layout, so the first pass always publishes its values.
        /// </summary>
        private SeatLayout? _lastLayout;

        /// <summary>
        /// Builds the header (refresh, title, cancel), the message and the filter controls in code;
        /// every colour and action comes from bindings on the BindingContext.
        /// </summary>
        private View BuildHeaderAndFilters()
        {
            var frame = new Border();
            frame.SetBinding(BackgroundColorProperty, new Binding("ColorPalette.Surface", BindingMode.OneWay));
            frame.SetBinding(Border.StrokeProperty, new Binding("ColorPalette.Primary", BindingMode.OneWay));

            var content = new VerticalStackLayout();
            content.SetBinding(BackgroundColorProperty, new Binding("ColorPalette.Surface", BindingMode.OneWay));

            var header = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            header.SetBinding(BackgroundColorProperty, new Binding("ColorPalette.Primary", BindingMode.OneWay));

            var refreshButton = new Button();
            refreshButton.SetBinding(Button.CommandProperty, new Binding("RefreshCommand"));
            refreshButton.SetBinding(Button.TextColorProperty, new Binding("ColorPalette.OnPrimary", BindingMode.OneWay));
            header.Add(refreshButton, 0, 0);

            var titleLabel = new Label { HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
            titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));
            titleLabel.SetBinding(Label.TextColorProperty, new Binding("ColorPalette.OnPrimary", BindingMode.OneWay));
            var titleTap = new TapGestureRecognizer();
            // Tapping the title runs DisplayViewModelNameCommand.
            titleTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("DisplayViewModelNameCommand"));
            titleLabel.GestureRecognizers.Add(titleTap);
            header.Add(titleLabel, 1, 0);

            var cancelButton = new Button();
            cancelButton.SetBinding(Button.CommandProperty, new Binding("CancelCommand"));
            cancelButton.SetBinding(Button.TextColorProperty, new Binding("ColorPalette.OnPrimary", BindingMode.OneWay));
            header.Add(cancelButton, 2, 0);

            content.Add(header);

            var messageLabel = new Label { HorizontalTextAlignment = TextAlignment.Center };
            // The message row stays hidden while Message is null or empty, so it takes no vertical
            // space.
            messageLabel.SetBinding(IsVisibleProperty, new Binding("Message", converter: new IsStringNotNullOrEmptyConverter()));
            messageLabel.SetBinding(Label.TextProperty, new Binding("Message"));
            content.Add(messageLabel);

            var planifiedSwitch = new Switch();
            // The switch and the tab both drive the scheduled-staff filter through the view model.
            planifiedSwitch.SetBinding(Switch.IsToggledProperty, new Binding("OnlyPlanifiedUsers"));
            content.Add(planifiedSwitch);

            var tabBar = new HorizontalStackLayout();
            tabBar.SetBinding(BackgroundColorProperty, new Binding("ColorPalette.Surface", BindingMode.OneWay));

            var planifiedTab = new Border();
            planifiedTab.SetBinding(BackgroundColorProperty, new Binding("PlanifiedTabBackgroundColor"));
            var planifiedTap = new TapGestureRecognizer();
            planifiedTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ShowPlanifiedCommand"));
            planifiedTab.GestureRecognizers.Add(planifiedTap);
            tabBar.Add(planifiedTab);

            content.Add(tabBar);

            frame.Content = content;
            return frame;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // A zero or negative size arrives before the view is measured; computing tiles from it
            // would give empty or negative areas.
            if (width > 0 && height > 0)
            {
                RecalculateTileSize(width, height);
            }
        }

        private void RecalculateTileSize(double measuredWidth, double measuredHeight)
        {
            // Nothing is computed until the tile area exists.
            if (TileArea == null)
                return;

            // Zero people are counted when the page control is absent; the layout then sizes for a
            // single tile.
            var persons = PeoplePageControl?.Persons ?? 0;

            double contentWidth = measuredWidth, contentHeight = measuredHeight;

            //Position tiles to fill the top 70% of available vertical space, with horizontal wrapping as needed.
            // Pagination bar takes the remaining 30% at the bottom.
            var padding = Math.Max(4, Math.Min(contentWidth, contentHeight) * 0.01);

            var availableWidth = contentWidth - padding;
            var availableHeight = (contentHeight * 0.7) - padding;

            // Small inset ensures the last row/content doesn't touch the container edge.
            const double layoutInsetPx = 8;
            var tileAreaWidth = Math.Max(0, availableWidth - (layoutInsetPx * 2));
            var tileAreaHeight = Math.Max(0, availableHeight - (layoutInsetPx * 2));

            // Tile sizes come from the area left after the padding, the 70 percent height share
            // and the inset on both sides.
            var layout = CalculateBestLayout(tileAreaWidth, tileAreaHeight, persons);

            // Only update UI if the layout actually changed to prevent infinite layout loops
            if (_lastLayout == null ||
                Math.Abs(_lastLayout.TileWidth - layout.TileWidth) > 0.001 ||
                Math.Abs(_lastLayout.TileHeight - layout.TileHeight) > 0.001 ||
                _lastLayout.Columns != layout.Columns ||
                _lastLayout.Rows != layout.Rows)
            {
                // Assigning the properties and raising their change notifications can start
                // another layout pass, which calls back here; the comparison above stops that
                // cycle once the values settle.
                _lastLayout = layout;
                DynamicTileWidth = layout.TileWidth;
                DynamicTileHeight = layout.TileHeight;
                EstimatedColumns = layout.Columns;
                EstimatedRows = layout.Rows;
                
                OnPropertyChanged(nameof(DynamicTileWidth));
                OnPropertyChanged(nameof(DynamicTileHeight));
                OnPropertyChanged(nameof(EstimatedColumns));
                OnPropertyChanged(nameof(EstimatedRows));
            }
        }

        private static SeatLayout CalculateBestLayout(double availableWidth, double availableHeight, int personCount)
        {
            // Width divided by height, so a 300-wide tile is 400 tall.
            const double aspectRatio = 0.75;
            const double minTileWidth = 140;
            const double maxTileWidth = 500;
            const double maxUsableHeight = 5000;

            // Very tall areas are capped at 5000 so that a huge height cannot produce huge tiles.
            double effectiveHeight = Math.Min(availableHeight, maxUsableHeight);

            // Example: with 1000 available width, at most floor(1000/140) = 7 columns keep tiles
            // at least 140 wide.
            int maxColumns = Math.Max(1, (int)Math.Floor(availableWidth / minTileWidth));
            // Example: with 1000 available width, at least ceil(1000/500) = 2 columns keep tiles
            // at most 500 wide.
            int minColumns = Math.Max(1, (int)Math.Ceiling(availableWidth / maxTileWidth));

            // Restrict algorithm computing to essentially 1x1 up to 8x8 maximum bounds.
            int actualMaxColumns = Math.Min(maxColumns, 8);
            // actualMaxColumns is maxColumns capped at 8, so the loop runs from minColumns
            // (capped at actualMaxColumns) up to actualMaxColumns columns.
            int actualMinColumns = Math.Min(minColumns, actualMaxColumns);

            List<SeatLayout> candidates = new();

            for (int cols = actualMinColumns; cols <= actualMaxColumns; cols++)
            {
                double widthBasedTileWidth = availableWidth / cols;
                double widthBasedTileHeight = widthBasedTileWidth / aspectRatio;

                // The tile height is capped by the whole effective height, so a single tile may
                // take the full area but is never taller than it.
                double heightBasedTileHeight = Math.Min(widthBasedTileHeight, effectiveHeight);
                double heightBasedTileWidth = heightBasedTileHeight * aspectRatio;

                // A count of zero is treated as one person, so every candidate has at least one
                // row.
                int rows = (int)Math.Ceiling((double)Math.Max(1, personCount) / cols);

                var layout = new SeatLayout(heightBasedTileWidth, heightBasedTileHeight, cols, rows);

                if (heightBasedTileWidth <= availableWidth)
                {
                    candidates.Add(layout);
                }
            }

            if (!candidates.Any())
            {
                // Absolute fallback when layout sizing can't fit reasonably.
                double minAspectWidth = minTileWidth;
                double minAspectHeight = minAspectWidth / aspectRatio;
                // Fallback: one column of minimum-size tiles, one row per person.
                return new SeatLayout(minAspectWidth, minAspectHeight, 1, Math.Max(1, personCount));
            }

            var viableCandidates = candidates.Where(c => c.Columns * c.Rows >= personCount).ToList();
            
            SeatLayout chosen;
            
            if (viableCandidates.Any())
            {
                // Find the layout with minimum empty slots (leftover)
                int minLeftover = viableCandidates.Min(c => (c.Columns * c.Rows) - personCount);
                // Example: 10 people gives 2x5 and 5x2, both with no empty slots and both 3 apart
                // in the squareness test; the descending-width tie-break then picks 2 columns,
                // because fewer columns give wider tiles.
                var bestCandidates = viableCandidates.Where(c => (c.Columns * c.Rows) - personCount == minLeftover);
                
                // Tie-breaker: prefer squarer grids (minimizing |columns - rows|)
                chosen = bestCandidates.OrderBy(c => Math.Abs(c.Columns - c.Rows)).ThenByDescending(c => c.TileWidth).First();
            }
            else
            {
                // If no layout can fit all people, pick the one with most number of slots (even if that means fewer people per screen)
                int maxSlots = candidates.Max(c => c.Columns * c.Rows);
                // Among the layouts with the most slots, the squarest grid is picked; on a tie in
                // squareness, the first in column order wins.
                chosen = candidates.Where(c => c.Columns * c.Rows == maxSlots).OrderBy(c => Math.Abs(c.Columns - c.Rows)).First();
            }

            // Computed candidate.Rows is the minimum grid required for `personCount`.
            // However, if the viewport height provides more vertical room than the minimum required grid rows,
            // scale up rows based on the actual available height and tile width so the grid keeps the same
            // per-tile geometry (width/height) while filling the viewport. This prevents large empty gaps
            // at the bottom when exactly 2 rows suffice (e.g., 4 seats on a tall viewport).
            double minViableRows = Math.Max(1, chosen.Rows);

            // Width-based fit: how many rows fit horizontally using the chosen tile width
            double widthFitRows = Math.Floor(availableHeight / (chosen.TileWidth / aspectRatio));

            // Height-based fit: how many rows fit vertically using the chosen tile height
            double heightFitRows = Math.Floor(effectiveHeight / chosen.TileHeight);

            // Choose the larger of the two fit methods (prevents large unfilled gaps)
            int calculatedRows = (int)Math.Max(minViableRows, Math.Max(widthFitRows, heightFitRows));
            // The grid never reports fewer than one row, even when the area is too short for a
            // whole tile.
            int finalRows = Math.Max(1, calculatedRows);

            return new SeatLayout(chosen.TileWidth, chosen.TileHeight, chosen.Columns, finalRows);
        }
    }
}
