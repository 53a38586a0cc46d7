/// <summary>
/// Holds a fixed list of 34 shader asset paths and requests each one, in array order, through
/// LoadHelp.LoadObject when LoadShader is called. Each call passes an empty first argument, high
/// thread priority, null and two true flags, whose meanings LoadHelp defines. Access goes through
/// SingletonObject, so GetInst creates the manager on first use and later callers share the same
/// array. The paths come from an npc folder and an effect folder, and several shader names appear
/// under both. To preload another shader, add its path here. LoadShader discards LoadObject's
/// result and reports nothing about individual loads.
/// </summary>
public class ShaderConfigManager : SingletonObject<ShaderConfigManager> {
	private readonly string[] shaderAry = new string[] {
		"resources/npc/shader/mymobile_vertexlit.model.shader",
		"resources/npc/shader/mymobile_multiply_vert_forward.model.shader",
		"resources/npc/shader/mymobile_particle_particleblend.model.shader",
		"resources/npc/shader/mymobile_uv_sine_add.model.shader",
		"resources/npc/shader/mymobile_diffuse.model.shader",
		"resources/npc/shader/mymobile_particle_particleadd.model.shader",
		"resources/npc/shader/mymobile_particle_particleadd_diff_singleface.model.shader",
		"resources/npc/shader/mymobile_particle_particleblend_singleface.model.shader",
		"resources/npc/shader/bf_spec_illumlight_bump.model.shader",
		"resources/npc/shader/mymobile_transparent_verlit_nofog.model.shader",
		"resources/effect/shader/mymobile_particle_particleblend.effect.shader",
		"resources/effect/shader/mymobile_particle_particleadd.effect.shader",
		"resources/effect/shader/mymobile_uv_sine_blend.effect.shader",
		"resources/effect/shader/mymobile_uv_sine_add.effect.shader",
		"resources/effect/shader/mymobile_dissolve_blend_down.effect.shader",
		"resources/effect/shader/mymobile_particle_particleadd_diff.effect.shader",
		"resources/effect/shader/mymobile_dissolve_blend.effect.shader",
		"resources/effect/shader/mymobile_diffuse.effect.shader",
		"resources/effect/shader/mymobile_dissolve_add.effect.shader",
		"resources/effect/shader/mymobile_particle_particleblend_singleface.effect.shader",
		"resources/effect/shader/mymobile_texture_diffuseblend_uv.effect.shader",
		"resources/effect/shader/mymobile_particles_addnomask.effect.shader",
		"resources/effect/shader/mymobile_stroning_cut_blend_uv.effect.shader",
		"resources/effect/shader/mymobile_screen_ui.effect.shader",
		"resources/effect/shader/mymobile-particle-add.effect.shader",
		"resources/effect/shader/mymobile_transparent_vertexdf.effect.shader",
		"resources/effect/shader/mymobile_particle_particleadd_diff_singleface.effect.shader",
		"resources/effect/shader/mymobile_dissolve_blend(depth)_3041.effect.shader",
		"resources/effect/shader/mymobile_vertexlit.effect.shader",
		"resources/effect/shader/mymobile_rain.effect.shader",
		"resources/effect/shader/mymobile_dissolve_blend(depth).effect.shader",
		"resources/effect/shader/mymobile_snow.effect.shader",
		"resources/effect/shader/mymobile_screen_full.effect.shader",
		"resources/effect/shader/mymobile_diffuse_dface.effect.shader"
	};

	public void LoadShader() {
		foreach (string i in shaderAry) {
			LoadHelp.LoadObject(string.Empty, i, UnityEngine.ThreadPriority.High, null, true, true);
		}
	}
}
