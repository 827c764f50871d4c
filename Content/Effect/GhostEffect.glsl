// The ghost: a pale, translucent figure. Density (0.37 to 0.43) sets how solid it is, Alpha (its
// pulse times the page's fade) scales that, and Random, new every frame, makes it flicker.
// BasicTexture, where the model has one, tints it.
// Registers (see stubs/ContentStub): 0-3 Projection, 4-7 World, 8-11 View, 12 Alpha, 13 Density,
// 14 Random. A matrix register holds one column, so a row vector times it is four dots.
#define MUL(v, r) vec4(dot(v, uniforms_vec4[r]), dot(v, uniforms_vec4[r + 1]), dot(v, uniforms_vec4[r + 2]), dot(v, uniforms_vec4[r + 3]))
uniform vec4 uniforms_vec4[15];
varying vec3 viewNormal;
varying vec2 uv;
#ifdef VERTEX
uniform vec4 posFixup;
attribute vec4 position;
attribute vec4 normal;
attribute vec4 texCoord;
void main()
{
	vec4 view = MUL(MUL(vec4(position.xyz, 1.0), 4), 8);
	viewNormal = MUL(MUL(vec4(normal.xyz, 0.0), 4), 8).xyz;
	uv = texCoord.xy;
	gl_Position = MUL(view, 0);
	gl_Position.y = gl_Position.y * posFixup.y;
	gl_Position.xy += posFixup.zw * gl_Position.ww;
	gl_Position.z = gl_Position.z * 2.0 - gl_Position.w;
}
#else
uniform sampler2D BasicTexture;
void main()
{
	float noise = fract(sin(dot(gl_FragCoord.xy + uniforms_vec4[14].x * 97.0, vec2(12.9898, 78.233))) * 43758.5453);
	float rim = 1.0 - abs(normalize(viewNormal).z);
	float solid = clamp(uniforms_vec4[13].x * (1.6 + rim) * (0.8 + 0.4 * noise), 0.0, 1.0);
	float alpha = uniforms_vec4[12].x * solid;
	vec3 colour = vec3(0.75, 0.8, 0.85) + 0.25 * texture2D(BasicTexture, uv).rgb;
	gl_FragColor = vec4(colour * alpha, alpha);
}
#endif
