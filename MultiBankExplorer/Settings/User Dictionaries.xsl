<?xml version="1.0" encoding="utf-8"?>
<!-- Entry page of a user dictionary keyword (AppDataFormater.UserDataToXml): headword and text. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:import href="encs01.xsl"/>
  <xsl:template match="H"><h2><xsl:apply-templates/></h2></xsl:template>
</xsl:stylesheet>
