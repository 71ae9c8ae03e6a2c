// Blank placeholder for the engine's UV-rotating shader: the engine stand-in's Resources.Load gives the shader of this path.
