// STAND-IN for MonoGame's content builder (mgcb), which cannot build these assets on this machine:
// mgfxc needs Wine for effects, and on Arm its texture (FreeImage) and model (assimp) importers do
// not load. It writes the .xnb files that ClosedTunnel's TextureLibrary, SoundLibrary and
// ModelLibrary load, in the layout MonoGame 3.8.3's own content readers read:
// - textures: blank placeholders (the art is missing), transparent with a 1-pixel white border at
//   the size the game's layout expects; Sprite/Pixel is 1x1 black and Sprite/Point 6x6 white;
// - sounds: a short mono 16-bit PCM silence;
// - models: one box, 1 unit a side, centred at eye height, with a BasicEffect;
// - Effect/LightingEffect and Effect/GhostEffect: the game's own GLSL shaders from
//   Content/Effect/*.glsl, packed as MonoGame's OpenGL effect (MGFX) with their parameter tables.
// Usage: ContentStub <output Content folder> <folder of the .glsl sources>
using System;
using System.IO;
using System.Text;

static class Program
{
	static string output;

	static void Main(string[] args)
	{
		output = args[0];
		string[] textures = {
			"Title 516 100", "Start 90 40", "HowToPlay 190 40", "Setting 94 40", "Quit 90 40",
			"BackToGame 276 40", "BackToTitle 322 40", "Back 86 40", "HowToPlayText 686 360",
			"Volume 80 40", "Speed 300 40", "Brightness 120 40", "Center 290 40", "Track 160 6",
			"Bar 10 40", "Undo 40 40", "ON 60 30", "OFF 60 30", "Information 624 180", "Yes 88 40",
			"No 138 40", "GameOver 394 100", "Retry 228 40", "GameClear 300 100", "Thanks 250 24",
			"Item 630 430", "Items/Select 180 180", "Number/Up 34 34", "Number/Down 34 34",
			"Items/Stone 150 150", "Items/Key 150 150", "Items/Pipe 150 150",
			"Items/ScrewDriver 150 150", "Items/Piece 150 150", "Items/Wirecutter 150 150" };
		foreach (string t in textures) {
			string[] f = t.Split(' ');
			Texture("Sprite/" + f[0], int.Parse(f[1]), int.Parse(f[2]), 0, true);
		}
		for (int i = 0; i < 10; i++)
			Texture("Sprite/Number/" + i, 30, 40, 0, true);
		Texture("Sprite/Pixel", 1, 1, 0xFF000000, false);
		Texture("Sprite/Point", 6, 6, 0xFFFFFFFF, false);

		foreach (string s in "Put Click Footstep Fencedoor Horror Ambient DropA DropB Get Destroy Irondoor KeyOpen Box Ghost Breath FencedoorStop IrondoorClose Fall Cover Cut".Split(' '))
			Sound("Sound/" + s);

		foreach (string m in "Tunnel Wire FenceDoor FenceDoorClosed FenceDoorLock FenceDoorUnlock Drum BrokenDrum Shack ShackDoor SafeDoor Box Ghost TunnelDoor SwitchDoor Latch Button Light LightFallen Cover CoverOpen Hinge HingeCut Stone Key Pipe ScrewDriver Piece Wirecutter Fade".Split(' '))
			Model("Model/" + m);

		// Parameters in register order: name, class (0 scalar, 1 vector, 2 matrix), rows, columns.
		string[] common = { "Projection 2 4 4", "World 2 4 4", "View 2 4 4", "Alpha 0 1 1" };
		Effect("LightingEffect", args[1], common, "AmbientLightColor 1 1 3", "LightPosition 1 1 3",
		       "LightDirection 1 1 3", "DiffuseColor 1 1 3", "TextureEnabled 0 1 1 bool");
		Effect("GhostEffect", args[1], common, "Density 0 1 1", "Random 0 1 1");
	}

	/// <summary>Writes an .xnb around one primary object; body writes the objects after the reader list.</summary>
	static void Xnb(string name, string[] readers, Action<BinaryWriter> body)
	{
		var content = new MemoryStream();
		var w = new BinaryWriter(content);
		w.Write7BitEncodedInt(readers.Length);
		foreach (string r in readers) {
			w.Write("Microsoft.Xna.Framework.Content." + r);
			w.Write(0);
		}
		body(w);
		string path = Path.Combine(output, name + ".xnb");
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		using (var file = new BinaryWriter(File.Create(path))) {
			file.Write(Encoding.ASCII.GetBytes("XNBd"));
			file.Write((byte)5);
			file.Write((byte)0);
			file.Write((int)(10 + content.Length));
			file.Write(content.ToArray());
		}
	}

	static void Texture(string name, int width, int height, uint fill, bool border)
	{
		Xnb(name, new[] { "Texture2DReader" }, w => {
			w.Write7BitEncodedInt(0);
			w.Write7BitEncodedInt(1);
			w.Write(0); // SurfaceFormat.Color
			w.Write(width);
			w.Write(height);
			w.Write(1);
			w.Write(width * height * 4);
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
					w.Write(border && (x == 0 || y == 0 || x == width - 1 || y == height - 1) ? 0xFFFFFFFF : fill);
		});
	}

	static void Sound(string name)
	{
		const int rate = 22050, samples = rate / 10;
		Xnb(name, new[] { "SoundEffectReader" }, w => {
			w.Write7BitEncodedInt(0);
			w.Write7BitEncodedInt(1);
			w.Write(18);
			w.Write((ushort)1); // PCM
			w.Write((ushort)1); // mono, so that Apply3D works
			w.Write(rate);
			w.Write(rate * 2);
			w.Write((ushort)2);
			w.Write((ushort)16);
			w.Write((ushort)0);
			w.Write(samples * 2);
			w.Write(new byte[samples * 2]);
			w.Write(0);
			w.Write(samples);
			w.Write(samples * 1000 / rate);
		});
	}

	static void Model(string name)
	{
		string[] readers = { "ModelReader", "StringReader", "VertexBufferReader", "VertexDeclarationReader", "IndexBufferReader", "BasicEffectReader" };
		Xnb(name, readers, w => {
			w.Write7BitEncodedInt(3); // shared resources: vertex buffer, index buffer, effect
			w.Write7BitEncodedInt(1);
			w.Write(1u); // one bone
			w.Write7BitEncodedInt(2);
			w.Write("Root");
			foreach (float f in new float[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 })
				w.Write(f);
			w.Write((byte)0); // no parent
			w.Write(0u); // no children
			w.Write(1); // one mesh
			w.Write7BitEncodedInt(2);
			w.Write("Box");
			w.Write((byte)1);
			foreach (float f in new float[] { 0, 1.7f, 0, 0.87f })
				w.Write(f);
			w.Write7BitEncodedInt(0);
			w.Write(1); // one part
			w.Write(0);
			w.Write(24);
			w.Write(0);
			w.Write(12);
			w.Write7BitEncodedInt(0);
			w.Write7BitEncodedInt(1);
			w.Write7BitEncodedInt(2);
			w.Write7BitEncodedInt(3);
			w.Write((byte)1); // root bone
			w.Write7BitEncodedInt(0);

			// Vertex buffer: VertexPositionNormalTexture, four corners a face.
			w.Write7BitEncodedInt(3);
			w.Write(32);
			w.Write(3);
			foreach (int i in new[] { 0, 2, 0, 0, 12, 2, 3, 0, 24, 1, 2, 0 })
				w.Write(i);
			w.Write(24u);
			var indices = new MemoryStream();
			var iw = new BinaryWriter(indices);
			for (int face = 0; face < 6; face++) {
				int axis = face % 3;
				float sign = face < 3 ? 1 : -1;
				var n = new float[3]; var u = new float[3]; var v = new float[3];
				n[axis] = sign; u[(axis + 1) % 3] = sign; v[(axis + 2) % 3] = 1;
				float[][] corners = { new float[] { -1, -1 }, new float[] { 1, -1 }, new float[] { 1, 1 }, new float[] { -1, 1 } };
				foreach (float[] c in corners) {
					for (int k = 0; k < 3; k++)
						w.Write((n[k] + c[0] * u[k] + c[1] * v[k]) / 2 + (k == 1 ? 1.7f : 0));
					foreach (float f in n)
						w.Write(f);
					w.Write((c[0] + 1) / 2);
					w.Write((1 - c[1]) / 2);
				}
				// u x v = n, so (0, 1, 2) runs counter-clockwise seen from outside: reverse it, since
				// XNA's front faces are clockwise.
				foreach (int i in new[] { 0, 2, 1, 0, 3, 2 })
					iw.Write((ushort)(face * 4 + i));
			}
			w.Write7BitEncodedInt(5);
			w.Write(true);
			w.Write((int)indices.Length);
			w.Write(indices.ToArray());

			w.Write7BitEncodedInt(6);
			w.Write(""); // no texture
			foreach (float f in new float[] { 0.6f, 0.6f, 0.6f, 0, 0, 0, 0, 0, 0, 16, 1 })
				w.Write(f);
			w.Write(false);
		});
	}

	/// <summary>
	/// Packs NAME.glsl as an MGFX effect with one technique and pass. The source holds both stages:
	/// VERTEX is defined for the vertex shader. Every parameter but the texture sits in one constant
	/// buffer, uniforms_vec4, a 16-byte register each (a matrix takes four); BasicTexture is last.
	/// </summary>
	static void Effect(string name, string sourceFolder, string[] common, params string[] own)
	{
		string source = File.ReadAllText(Path.Combine(sourceFolder, name + ".glsl"));
		string[] parameters = new string[common.Length + own.Length];
		common.CopyTo(parameters, 0);
		own.CopyTo(parameters, common.Length);

		var body = new MemoryStream();
		var w = new BinaryWriter(body);
		w.Write(1);
		w.Write("uniforms_vec4");
		int register = 0;
		var offsets = new int[parameters.Length];
		for (int i = 0; i < parameters.Length; i++) {
			offsets[i] = register * 16;
			register += parameters[i].Split(' ')[1] == "2" ? 4 : 1;
		}
		w.Write((short)(register * 16));
		w.Write(parameters.Length);
		for (int i = 0; i < parameters.Length; i++) {
			w.Write(i);
			w.Write((ushort)offsets[i]);
		}

		w.Write(2);
		foreach (bool vertex in new[] { true, false }) {
			w.Write(vertex);
			byte[] glsl = Encoding.ASCII.GetBytes((vertex ? "#define VERTEX\n" : "") + source);
			w.Write(glsl.Length);
			w.Write(glsl);
			if (vertex) {
				w.Write((byte)0);
			} else {
				w.Write((byte)1);
				w.Write((byte)0); // 2D
				w.Write((byte)0);
				w.Write((byte)0);
				w.Write(false);
				w.Write("BasicTexture");
				w.Write((byte)parameters.Length);
			}
			w.Write((byte)1);
			w.Write((byte)0);
			if (vertex) {
				w.Write((byte)3);
				string[] attributes = { "position", "normal", "texCoord" };
				byte[] usages = { 0, 3, 2 };
				for (int i = 0; i < 3; i++) {
					w.Write(attributes[i]);
					w.Write(usages[i]);
					w.Write((byte)0);
					w.Write((short)0);
				}
			} else {
				w.Write((byte)0);
			}
		}

		w.Write(parameters.Length + 1);
		foreach (string p in parameters) {
			string[] f = p.Split(' ');
			int rows = int.Parse(f[2]), columns = int.Parse(f[3]);
			w.Write(byte.Parse(f[1]));
			w.Write((byte)(f.Length > 4 ? 1 : 3)); // Bool or Single
			w.Write(f[0]);
			w.Write("");
			w.Write(0);
			w.Write((byte)rows);
			w.Write((byte)columns);
			w.Write(0);
			w.Write(0);
			for (int i = 0; i < rows * columns; i++)
				w.Write(0f); // OpenGL keeps Bool as float too
		}
		w.Write((byte)3); // Object
		w.Write((byte)7); // Texture2D
		w.Write("BasicTexture");
		w.Write("");
		w.Write(0);
		w.Write((byte)0);
		w.Write((byte)0);
		w.Write(0);
		w.Write(0);

		w.Write(1);
		w.Write("Main");
		w.Write(0);
		w.Write(1);
		w.Write("P0");
		w.Write(0);
		w.Write(0);
		w.Write(1);
		w.Write(false);
		w.Write(false);
		w.Write(false);

		// GraphicsDevice caches effects by this key, so each effect needs its own.
		int key = 17;
		foreach (byte b in body.ToArray())
			key = key * 31 + b;
		Xnb("Effect/" + name, new[] { "EffectReader" }, x => {
			x.Write7BitEncodedInt(0);
			x.Write7BitEncodedInt(1);
			x.Write((int)body.Length + 14);
			x.Write(Encoding.ASCII.GetBytes("MGFX"));
			x.Write((byte)10);
			x.Write((byte)0);
			x.Write(key);
			x.Write(body.ToArray());
			x.Write(Encoding.ASCII.GetBytes("MGFX"));
		});
	}
}
