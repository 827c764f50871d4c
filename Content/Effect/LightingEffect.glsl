// The tunnel's lighting: every model but the ghost and the fade. The colour is BasicTexture where
// TextureEnabled is set, else DiffuseColor, lit by the ambient light (the brightness setting) and
// the flashlight's cone (LightPosition, LightDirection), which falls off with the angle from the
// light's direction and with distance. The result's alpha is Alpha (the page's fade).
// Registers (see stubs/ContentStub): 0-3 Projection, 4-7 World, 8-11 View, 12 Alpha,
// 13 AmbientLightColor, 14 LightPosition, 15 LightDirection, 16 DiffuseColor, 17 TextureEnabled.
// A matrix register holds one column, so a row vector times it is four dots.
#define MUL(v, r) vec4(dot(v, uniforms_vec4[r]), dot(v, uniforms_vec4[r + 1]), dot(v, uniforms_vec4[r + 2]), dot(v, uniforms_vec4[r + 3]))
uniform vec4 uniforms_vec4[18];
varying vec3 worldPosition;
varying vec3 worldNormal;
varying vec2 uv;
#ifdef VERTEX
uniform vec4 posFixup;
attribute vec4 position;
attribute vec4 normal;
attribute vec4 texCoord;
void main()
{
	vec4 world = MUL(vec4(position.xyz, 1.0), 4);
	worldPosition = world.xyz;
	worldNormal = MUL(vec4(normal.xyz, 0.0), 4).xyz;
	uv = texCoord.xy;
	gl_Position = MUL(MUL(world, 8), 0);
	gl_Position.y = gl_Position.y * posFixup.y;
	gl_Position.xy += posFixup.zw * gl_Position.ww;
	gl_Position.z = gl_Position.z * 2.0 - gl_Position.w;
}
#else
uniform sampler2D BasicTexture;
void main()
{
	vec3 colour = uniforms_vec4[17].x > 0.5 ? texture2D(BasicTexture, uv).rgb : uniforms_vec4[16].xyz;
	vec3 toLight = uniforms_vec4[14].xyz - worldPosition;
	float far = length(toLight);
	vec3 light = toLight / far;
	float cone = smoothstep(0.8, 0.95, dot(-light, normalize(uniforms_vec4[15].xyz)));
	float facing = max(dot(normalize(worldNormal), light), 0.0);
	float torch = 2.0 * cone * facing / (1.0 + 0.05 * far * far);
	float alpha = uniforms_vec4[12].x;
	gl_FragColor = vec4(colour * (uniforms_vec4[13].xyz + torch) * alpha, alpha);
}
#endif
