/*
 * Embeds a PNG logo, read from the assembly's manifest resources, into a worksheet's drawings
 * part, pinned to the top-left corner. The public GenerateLogoContent reads the image's pixel size
 * with ImageMagick and fits that aspect ratio into a 200 by 60 box scaled by 10000. It builds an
 * absolute anchor holding a picture that points to a new relationship id, and appends the anchor
 * to the worksheet drawing. It then adds an ImagePart under that same id and copies the image
 * bytes into it. The resource stream stays open through all of these steps and is disposed once
 * the bytes are copied.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Lanlafen.Aldelin.Host.DORSANEX.Excel;
using ImageMagick;
using Drawings = DocumentFormat.OpenXml.Drawing.Spreadsheet;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public class ExcelReportLogoGenerator : IExcelReportLogoGenerator
	{
		public void GenerateLogoContent(DrawingsPart drawingsPart)
		{
			Size imageSize = Size.Empty;
			using (var imageStream = GetLogoBinaryDataStream(out imageSize))
			{
				var containerSize = GetContainerSize(imageSize, 200, 60);

				// The one id serves as the blip's Embed reference and as the image part's
				// relationship id, so the picture resolves to the image added below.
				string drawingsPart_rId = CommonHelper.GetNew_rId(drawingsPart);
				Drawings.Picture picture = GetPicture(containerSize, drawingsPart_rId);
				Drawings.ClientData clientData = new Drawings.ClientData();
				Drawings.AbsoluteAnchor absoluteAnchor = CreateAbsoluteAnchor(containerSize);

				absoluteAnchor.Append(picture);
				absoluteAnchor.Append(clientData);

				drawingsPart.WorksheetDrawing.Append(absoluteAnchor);

				// The part is declared as image/png, which matches the embedded resource's format.
				ImagePart imagePart1 = drawingsPart.AddNewPart<ImagePart>("image/png", drawingsPart_rId);
				GenerateLogoContent(imagePart1, imageStream);
			}
		}

		private void GenerateLogoContent(ImagePart imagePart1, Stream dataStream)
		{
			// FeedData copies from the stream's current position, so the stream must already be
			// rewound.
			imagePart1.FeedData(dataStream);
		}

		private Stream GetLogoBinaryDataStream(out Size size)
		{
			Assembly assembly = typeof(BaseExcelReportGenerator).Assembly;
			string resourceName = "Lanlafen.Aldelin.Host.DORSANEX.Resources.DORSANEX_report_logo.png";
			// If no resource has this name, the stream is null and the next line throws.
			Stream imageStream = assembly.GetManifestResourceStream(resourceName);
			imageStream.Position = 0;

			// Reading the image header advances the stream, which is why it is rewound before
			// being returned.
			var imageInfo = new MagickImageInfo(imageStream);
			size = new Size((int)imageInfo.Width, (int)imageInfo.Height);

			imageStream.Seek(0, SeekOrigin.Begin);
			return imageStream;
		}

		private Drawings.AbsoluteAnchor CreateAbsoluteAnchor(Size containerSize)
		{
			Drawings.AbsoluteAnchor absoluteAnchor = new Drawings.AbsoluteAnchor();
			Drawings.Position position = new Drawings.Position();
			position.X = (new Int64Value((long)0));
			position.Y = (new Int64Value((long)0));
			Drawings.Extent extent = new Drawings.Extent();
			extent.Cx = (new Int64Value((long)containerSize.Width));
			extent.Cy = (new Int64Value((long)containerSize.Height));

			absoluteAnchor.Append(position);
			absoluteAnchor.Append(extent);
			return absoluteAnchor;
		}

		private Size GetContainerSize(Size originalSize, int maxWidth, int maxHeight)
		{
			// The box is 2,000,000 by 600,000 (ratio 3.33); whichever side would overflow keeps
			// the box size and the other side shrinks. A 400x100 image (ratio 4) gives height
			// 2,000,000/4 = 500,000. A 100x100 image (ratio 1) gives width 600,000. An equal ratio
			// or an empty size keeps the full box.
			Size container = new Size(maxWidth * 10000, maxHeight * 10000);

			var containerAspectRatio = 1.0 * maxWidth / maxHeight;
			if (!originalSize.IsEmpty)
			{
				var originalAspectRatio = (1.0 * originalSize.Width) / originalSize.Height;
				if (originalAspectRatio > containerAspectRatio)
				{
					container.Height = (int)Math.Round(container.Width / originalAspectRatio, 0);
				}
				else if (originalAspectRatio < containerAspectRatio)
				{
					container.Width = (int)Math.Round(container.Height * originalAspectRatio, 0);
				}
			}

			return container;
		}

		private Drawings.Picture GetPicture(Size containerSize, string image_rId)
		{
			Drawings.Picture picture = new Drawings.Picture();

			Drawings.NonVisualPictureProperties nonVisualPictureProperties = new Drawings.NonVisualPictureProperties();
			Drawings.NonVisualDrawingProperties nonVisualDrawingProperties = new Drawings.NonVisualDrawingProperties() { Id = (UInt32Value)333U, Name = "reportLogoPicture" };

			Drawings.NonVisualPictureDrawingProperties nonVisualPictureDrawingProperties = new Drawings.NonVisualPictureDrawingProperties();
			// NoChangeAspect is false, so the aspect ratio is not locked against later resizing.
			DocumentFormat.OpenXml.Drawing.PictureLocks pictureLocks = new DocumentFormat.OpenXml.Drawing.PictureLocks() { NoChangeAspect = false };

			nonVisualPictureDrawingProperties.Append(pictureLocks);

			nonVisualPictureProperties.Append(nonVisualDrawingProperties);
			nonVisualPictureProperties.Append(nonVisualPictureDrawingProperties);

			Drawings.BlipFill blipFill = new Drawings.BlipFill();
			DocumentFormat.OpenXml.Drawing.Blip blip = new DocumentFormat.OpenXml.Drawing.Blip() { Embed = image_rId };
			// The r prefix is declared here so the Embed attribute, a relationships-namespace
			// attribute, is written with that prefix.
			blip.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
			DocumentFormat.OpenXml.Drawing.Stretch stretch = new DocumentFormat.OpenXml.Drawing.Stretch();
			DocumentFormat.OpenXml.Drawing.FillRectangle fillRectangle = new DocumentFormat.OpenXml.Drawing.FillRectangle();

			stretch.Append(fillRectangle);

			blipFill.Append(blip);
			blipFill.Append(stretch);

			Drawings.ShapeProperties shapeProperties = new Drawings.ShapeProperties();
			DocumentFormat.OpenXml.Drawing.Transform2D transform2D = new DocumentFormat.OpenXml.Drawing.Transform2D();
			DocumentFormat.OpenXml.Drawing.Offset offset = new DocumentFormat.OpenXml.Drawing.Offset() { X = 0L, Y = 0L };

			// These extents repeat the anchor's extent, so the shape is drawn at the same fitted
			// size as its anchor.
			DocumentFormat.OpenXml.Drawing.Extents extents = new DocumentFormat.OpenXml.Drawing.Extents()
			{ Cx = (long)containerSize.Width, Cy = (long)containerSize.Height };

			transform2D.Append(offset);
			transform2D.Append(extents);
			DocumentFormat.OpenXml.Drawing.PresetGeometry presetGeometry = new DocumentFormat.OpenXml.Drawing.PresetGeometry() { Preset = DocumentFormat.OpenXml.Drawing.ShapeTypeValues.Rectangle };
			DocumentFormat.OpenXml.Drawing.AdjustValueList adjustValueList = new DocumentFormat.OpenXml.Drawing.AdjustValueList();

			presetGeometry.Append(adjustValueList);

			shapeProperties.Append(transform2D);
			shapeProperties.Append(presetGeometry);

			picture.Append(nonVisualPictureProperties);
			picture.Append(blipFill);
			picture.Append(shapeProperties);

			return picture;
		}

		/// <summary>
		/// A small width/height pair, equal only when both fields match; Empty is 0x0, so IsEmpty
		/// is true only when both sides are zero.
		/// </summary>
		private struct Size : IEquatable<Size>
		{
			public static readonly Size Empty = default(Size);

			public Size(int width, int height)
			{
				Width = width;
				Height = height;
			}

			public int Width { get; set; }
			public int Height { get; set; }

			[EditorBrowsable(EditorBrowsableState.Never)]
			public bool IsEmpty => Equals(Empty);

			public override bool Equals(object obj)
			{
				if (obj is Size)
				{
					Size size = (Size)obj;
					return Equals(size);
				}
				return false;
			}

			[MethodImpl(MethodImplOptions.AggressiveInlining)]
			public bool Equals(Size other)
			{
				if (Width.Equals(other.Width))
				{
					return Height.Equals(other.Height);
				}
				return false;
			}
		}
	}
}
