/*
 * Generates an emblem from one fixed definition, checks the colours of its shape, pattern and
 * label, and checks a JSON round trip through user storage. FreshStart paints the shape and
 * pattern art and instantiates the generator. ShapePatternAndLabel builds the definition that both
 * tests use, and PngPixel decodes the encoded shape image to read one pixel. Generation finishes
 * over frames, so the callbacks record what they see and the assertions come after three frames
 * have run.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using UnityEngine;
using Xunit;

public class EmblemTests
{
    static void FreshStart()
    {
        TestSupport.FreshStart();

        // The emblem art is a blank placeholder in the stand-in; Resources hands back the same
        // object for a path, so the test paints it: a white shape, and a pattern white on the
        // left and black on the right (white takes the first colour, black the second).
        TestSupport.Paint("Emblems/Shapes/shape3", 16, 16, (x, y) => Color.white);
        // The pattern splits at x = 8, so pixel (2, 2) should take the first colour (green) and
        // pixel (12, 2) the second (blue).
        TestSupport.Paint("Emblems/Patterns/pattern3", 16, 16, (x, y) => x < 8 ? Color.white : Color.black);

        Object.Instantiate(Resources.Load<GameObject>("Emblems/EmblemGenerator"));
    }

    /// <summary>
    /// A red shape, a green and blue pattern, and one label "FC" coloured yellow and white. The
    /// tests read back the shape, the pattern, patternPosY and the label.
    /// </summary>
    static EmblemDataDefinition ShapePatternAndLabel()
    {
        EmblemDataDefinition ed = new EmblemDataDefinition();
        ed.eid = "emblem_test";
        ed.shapeEntryId = "shape3";
        ed.shapeColor = ColorEx.ConvertFromColor(Color.red);
        ed.shapeScale = 1f;
        ed.patternEntryId = "pattern3";
        ed.patternColor1 = ColorEx.ConvertFromColor(Color.green);
        ed.patternColor2 = ColorEx.ConvertFromColor(Color.blue);
        ed.patternScale = 0.9f;
        ed.patternPosY = 8f;

        LabelDataDefinition label = new LabelDataDefinition();
        label.labelEntryId = "labelHorizontalC";
        label.labelColor1 = ColorEx.ConvertFromColor(new Color(1, 1, 0));
        label.labelColor2 = ColorEx.ConvertFromColor(Color.white);
        label.labelText = "FC";
        label.labelScale = 1f;
        label.labelFontScale = 36f;
        ed.labels = new List<LabelDataDefinition> { label };
        ed.decos = new List<DecorationDataDefinition>();
        return ed;
    }

    // Reads back a PNG as the stand-in writes it (8-bit RGBA, rows top-down, no row filter).
    static Color32 PngPixel(byte[] png, int x, int y)
    {
        // Starts at 8 to skip the PNG signature; width and height stay 0 until the IHDR chunk is
        // read.
        int at = 8, width = 0, height = 0;
        MemoryStream idat = new MemoryStream();
        while (at < png.Length)
        {
            // Each chunk opens with a big-endian 4-byte data length, followed by its 4-byte ASCII
            // type.
            int len = (png[at] << 24) | (png[at + 1] << 16) | (png[at + 2] << 8) | png[at + 3];
            string type = System.Text.Encoding.ASCII.GetString(png, at + 4, 4);
            if (type == "IHDR")
            {
                // IHDR data begins 8 bytes into the chunk, with the width and then the height,
                // each big-endian.
                width = (png[at + 8] << 24) | (png[at + 9] << 16) | (png[at + 10] << 8) | png[at + 11];
                height = (png[at + 12] << 24) | (png[at + 13] << 16) | (png[at + 14] << 8) | png[at + 15];
            }
            else if (type == "IDAT")
            {
                // IDAT data is appended, because the compressed image may be split across several
                // chunks.
                idat.Write(png, at + 8, len);
            }
            // Skips the length, the type, the data and the 4-byte CRC, which is 12 bytes plus the
            // data length.
            at += 12 + len;
        }

        idat.Position = 0;
        MemoryStream raw = new MemoryStream();
        // PNG image data is a zlib stream, which ZLibStream unwraps.
        using (ZLibStream z = new ZLibStream(idat, CompressionMode.Decompress))
            z.CopyTo(raw);
        byte[] rows = raw.ToArray();

        // PNG rows run from the top, while texture y counts from the bottom. For a 16-high image,
        // y = 3 is row 12.
        int row = height - 1 - y;
        // Each row holds one filter-type byte and then 4 bytes per pixel, so a 16-wide row is 65
        // bytes.
        int stride = 1 + width * 4;
        // A filter type of 0 means the bytes that follow are the pixel values themselves.
        Assert.Equal(0, rows[row * stride]);
        // For x = 3 on row 12: 12 * 65 + 1 + 12 = 793.
        int p = row * stride + 1 + x * 4;
        return new Color32(rows[p], rows[p + 1], rows[p + 2], rows[p + 3]);
    }

    [Fact]
    public void AnEmblemOfShapePatternAndLabelIsGeneratedWithItsColours()
    {
        FreshStart();

        bool done = false;
        Texture2D fullEmblem = null;
        byte[] shapePng = null;
        Texture2D pattern = null;
        EmblemLabel label = null;
        string labelText = null;
        Color labelColor = Color.clear;

        string json = JsonUtility.ToJson(ShapePatternAndLabel());
        EmblemGenerator.Instance.GenerateEmblemByJSON(json, (res, tex) =>
        {
            // The emblem's parts are read here: the generator clears them once the callback
            // returns.
            done = res;
            fullEmblem = tex;
            // Encoded to PNG inside the callback so the shape's pixels are captured there.
            shapePng = ((Texture2D)EmblemGenerator.Instance.imgShape.texture).EncodeToPNG();
            pattern = (Texture2D)EmblemPatternGenerator.Instance.imgPattern.texture;
            label = EmblemGenerator.Instance.GetEmblemParent().GetComponentInChildren<EmblemLabel>();
            labelText = label.GetText();
            labelColor = label.GetLabelColor();
        });

        EngineHost.RunFrames(3);

        Assert.True(done);
        // The finished emblem has the width of the generator's render texture.
        Assert.Equal(EmblemGenerator.Instance.renderTex.width, fullEmblem.width);

        Color32 shapePixel = PngPixel(shapePng, 3, 3);
        // The white shape, tinted with shapeColor, reads as fully opaque pure red.
        Assert.Equal(new Color32(255, 0, 0, 255), shapePixel);

        TestSupport.AssertColor(Color.green, pattern.GetPixel(2, 2));
        TestSupport.AssertColor(Color.blue, pattern.GetPixel(12, 2));

        Assert.Equal("FC", labelText);
        // The label colour expected is white, which is labelColor2 of the definition.
        TestSupport.AssertColor(Color.white, labelColor);
    }

    [Fact]
    public void AnEmblemSavedAsJsonLoadsBackEqual()
    {
        FreshStart();
        UserDataManager.Instance.InitUser(null);

        // Saved as the editor saves the user's emblem, then read back from storage.
        string json = JsonUtility.ToJson(ShapePatternAndLabel());
        UserDataManager.Instance.UserData.emblemDataJson = json;
        // Saved, and then both singletons are released, so that InitUser builds the user again
        // from storage rather than from memory.
        UserDataManager.Instance.Save(true);
        Singleton<UserDataManager>.Release();
        Singleton<LocalStorage>.Release();
        UserDataManager.Instance.InitUser(null);
        // An unchanged string shows that storage kept the JSON exactly as saved.
        Assert.Equal(json, UserDataManager.Instance.UserData.emblemDataJson);

        string loadedJson = null;
        bool generated = false;
        EmblemCache.Instance.GenerateUserEmblem(true, (res, tex) =>
        {
            generated = res;
            // The JSON the generator holds for the emblem it has just built from the user's data.
            loadedJson = EmblemGenerator.Instance.GetCurrentDefinitionJson();
        });
        EngineHost.RunFrames(3);

        Assert.True(generated);
        Assert.Equal(json, loadedJson);

        EmblemDataDefinition back = JsonUtility.FromJson<EmblemDataDefinition>(loadedJson);
        Assert.Equal("shape3", back.shapeEntryId);
        Assert.Equal(ColorEx.ConvertFromColor(Color.red), back.shapeColor);
        Assert.Equal("pattern3", back.patternEntryId);
        Assert.Equal(8f, back.patternPosY);
        Assert.Single(back.labels);
        Assert.Equal("FC", back.labels[0].labelText);

        string userId = UserDataManager.Instance.UserData.userId.ToString();
        Assert.NotNull(EmblemCache.Instance.GetEmblemTexture(userId));
        // Besides the full texture, the cache holds a small texture 28 pixels wide under the
        // user's id.
        Assert.Equal(28, EmblemCache.Instance.GetSmallEmblemTexture(userId).width);
    }
}
